/*
 * Character model that exposes its Spine skeleton data, line shooter prefab and movement effect
 * object. The death animation first hides the movement effect, then plays a non-looping "death"
 * animation.
 */
using UnityEngine;
using Spine.Unity;

public class PlayerModel : MonoBehaviour {
    [Header("Settings")]
    public string characterID;

    [Header("References")]
    public SpineAnimator animator;
    public LineShooter lineShooterPrefab;
    public GameObject movementEffect;

    public SkeletonDataAsset GetModelSkeletonDataAsset() {
        return this.animator.skeletonAnimation.SkeletonDataAsset;
    }

    public void StartMovementEffect() {
        this.movementEffect.SetActive(true);
    }

    public void StopMovementEffect() {
        this.movementEffect.SetActive(false);
    }

    public void PlayDeathAnimation() {
        this.StopMovementEffect();
        this.animator.PlayAnimation("death", false);
    }
}
