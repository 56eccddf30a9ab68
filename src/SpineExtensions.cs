/*
 * Extension helpers for tinting Spine skeletons, looking up animation durations and jumping to a
 * given time in an animation.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public static class SpineExtensions
{
    public static void SetColor(this Skeleton skeleton, Color color)
    {
        skeleton.R = color.r;
        skeleton.G = color.g;
        skeleton.B = color.b;
        skeleton.A = color.a;
    }

    public static void SetColor(this SkeletonAnimation skeletonAnimation, Color color)
    {
        // Initializing first makes sure the skeleton exists before its colour is set.
        skeletonAnimation.Initialize(false);
        skeletonAnimation.skeleton.SetColor(color);
    }

    public static float GetAnimationDuration(this SkeletonAnimation skeletonAnimation, string animationName)
    {
        var animation = skeletonAnimation.SkeletonDataAsset.GetSkeletonData(false).FindAnimation(animationName);

        // A missing animation gives a duration of 0.
        return animation != null ? animation.Duration : 0f;
    }

    public static void SetAnimationAndReset(this SkeletonAnimation skeletonAnimation, string animationName, float time)
    {
        skeletonAnimation.Initialize(false);
        // Clearing the track and restoring the setup pose keeps the previous animation from
        // leaving bones or slots changed; Update(time) then advances the new animation by time
        // seconds.
        skeletonAnimation.AnimationState.ClearTrack(0);
        skeletonAnimation.skeleton.SetToSetupPose();
        skeletonAnimation.AnimationName = animationName;
        skeletonAnimation.Update(time);
    }
}
