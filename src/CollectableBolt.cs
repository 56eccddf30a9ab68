/*
 * Collecting hides the Spine skeleton's object. The interactable states re-initialize the skeleton
 * and tint it white, or tint it the scene background colour.
 */
using UnityEngine;
using Spine.Unity;

public class CollectableBolt : Collectable
{
    [Header("References")]
    [Brinonex.BrinonexNonSerialized]
    public SkeletonAnimation skeleton;

    public override void Collect()
    {
        base.Collect();

        skeleton.gameObject.SetActive(false);
    }

    public override void SetInteractable()
    {
        base.SetInteractable();

        skeleton.Initialize(false);
        skeleton.skeleton.SetColor(Color.white);
    }

    public override void SetNoninteractable()
    {
        base.SetNoninteractable();

        // Initialize(false) runs before SetColor so that the tint applies to the current skeleton
        // instance.
        skeleton.Initialize(false);
        skeleton.skeleton.SetColor(ColorExtensions.sceneBackgroundColor);
    }
}
