/*
 * Starts a named Spine animation on a chosen track of the SkeletonGraphic on the same object,
 * replacing whatever that track was playing.
 */
using UnityEngine;
using Spine.Unity;

public class SpineGraphicAnimator : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic
    {
        get
        {
            return GetComponent<SkeletonGraphic>();
        }
    }

    public void PlayAnimation(string animationName, int trackIndex, bool loop)
    {
        skeletonGraphic.AnimationState.SetAnimation(trackIndex, animationName, loop);
    }
}
