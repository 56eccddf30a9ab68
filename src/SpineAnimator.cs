/*
 * Plays Spine animations on the SkeletonAnimation, which is fetched from the same object on every
 * access.
 */
using UnityEngine;
using Spine.Unity;

public class SpineAnimator : MonoBehaviour {
    public SkeletonAnimation skeletonAnimation {
        get {
            return GetComponent<SkeletonAnimation>();
        }
    }

    public void PlayAnimation(string animationName, bool loop) {
        // Loop is set first because assigning AnimationName starts playback using the current loop
        // value.
        this.skeletonAnimation.loop = loop;
        this.skeletonAnimation.AnimationName = animationName;
    }

    public float GetAnimationDuration(string animationName) {
        return this.skeletonAnimation.GetAnimationDuration(animationName);
    }
}
