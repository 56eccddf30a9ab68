/*
 * Applies a skin to a SkeletonGraphic, optionally after swapping its data asset first.
 */
using Spine.Unity;

public static class SpineUtility
{
    public static void SetSkin(SkeletonGraphic graphic, string skinID)
    {
        // Rebuilds the skeleton, which is needed after the data asset changes; the setup pose then
        // shows the new skin's attachments.
        graphic.Initialize(true);
        graphic.Skeleton.SetSkin(skinID);
        graphic.Skeleton.SetToSetupPose();
    }

    public static void SetSkinWithDataAsset(SkeletonGraphic graphic, SkeletonDataAsset dataAsset, string skinID)
    {
        graphic.skeletonDataAsset = dataAsset;
        SetSkin(graphic, skinID);
    }
}
