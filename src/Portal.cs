/*
 * Paired teleporter: while it is interactable and linked to an end point, a grounded player in its
 * trigger is taken through a coroutine. The coroutine waits for the player's current action, pulls
 * the player to this portal's centre, plays the teleport animations on both portals and places the
 * player at the end point's exit. The destination is told to ignore the player until they leave
 * its trigger while grounded, so arriving does not send them straight back. The teleporting flag
 * stops repeat starts from this side.
 */
using System.Collections;
using System.Collections.Generic;
using Brinonex;
using UnityEngine;

public class Portal : ImpulseSender
{
    [Header("Target")]
    public Portal endPoint;

    [Header("References")]
    [BrinonexNonSerialized] public Spine.Unity.SkeletonAnimation skeleton;
    [BrinonexNonSerialized] public Collider2D myCollider;
    [BrinonexNonSerialized] public Transform localExitPoint;

    bool teleporting;
    [ImpulseEvent]
    public System.Action OnTeleportedPlayer;
    HashSet<ICharacterControler> ignoredColliders = new HashSet<ICharacterControler>();
    public void BlockNextEntry(ICharacterControler character)
    {
        ignoredColliders.Add(character);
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
        skeleton.Initialize(false);

        skeleton.skeleton.SetColor(ColorExtensions.sceneBackgroundColor);
    }

    private void TeleportCharacterToEndPoint(ICharacterControler character)
    {
        endPoint.BlockNextEntry(character);
        StartCoroutine(TeleportationRoutine(character));
    }
    private void MoveColliderToEndPoint(ICharacterControler controler)
    {
        // The player takes the end point's rotation, not this portal's, and the event is raised
        // from this portal.
        controler.position = endPoint.localExitPoint.position;
        controler.rotation = endPoint.transform.rotation.eulerAngles;

        InvokeEvent(OnTeleportedPlayer);
    }
    public void PlayAnimation(string animationName, bool loop = true)
    {
        // Loop defaults to true, so the teleport clip keeps looping until AnimationIn or
        // AnimationOut switches to idle after one clip length.
        skeleton.loop = loop;
        skeleton.AnimationName = animationName;
    }
    IEnumerator AnimationIn()
    {
        PlayAnimation("teleport");
        yield return TimeManager.WaitForSeconds(skeleton.GetAnimationDuration("teleport"));
        PlayAnimation("idle");
    }
    IEnumerator AnimationOut()
    {
        PlayAnimation("teleport");
        yield return TimeManager.WaitForSeconds(skeleton.GetAnimationDuration("teleport"));
        PlayAnimation("idle");
    }
    public Coroutine PlayAnimationIn()
    {
        return StartCoroutine(AnimationIn());
    }
    public Coroutine PlayAnimationOut()
    {
        return StartCoroutine(AnimationOut());
    }

    private IEnumerator MovePlayerToMyPosition(float duration)
    {
        Vector3 startPos = Singleton<PlayerControler>.self.transform.position;
        Vector3 endPos = transform.position;

        Quaternion startRotation = Singleton<PlayerControler>.self.transform.rotation;
        Quaternion endRotation = transform.rotation;

        // Keeps the player's own depth, so only x and y move toward the portal.
        endPos.z = startPos.z;

        float time = 0;
        while (time < duration)
        {
            // MoveTowards clamps at duration, so the final frame lerps with factor exactly 1; e.g.
            // 0.125 s at 0.05 s steps gives 0.4, 0.8 and 1. A zero duration skips the loop and
            // leaves the player in place.
            time = Mathf.MoveTowards(time, duration, TimeManager.deltaTime);

            Singleton<PlayerControler>.self.transform.position = Vector3.Lerp(startPos, endPos, time / duration);
            Singleton<PlayerControler>.self.transform.rotation = Quaternion.Lerp(startRotation, endRotation, time / duration);

            yield return null;
        }
    }
    private IEnumerator TeleportationRoutine(ICharacterControler character)
    {
        teleporting = true;

        var playerRoutine = character.GetCurrentActionRoutine();

        if (playerRoutine != null)
        {
            yield return playerRoutine;
        }
        character.DisableMovement();

        Singleton<PlayerControler>.self.model.animator.PlayAnimation("walk", false);
        yield return MovePlayerToMyPosition(0.125f);

        Sound.PlaySFX("teleport_in");
        Singleton<PlayerControler>.self.model.animator.PlayAnimation("teleport", false);

        // This portal's clip runs inline, while the end point's clip below is started on that
        // portal as its own coroutine and awaited.
        yield return AnimationOut();

        Sound.PlaySFX("teleport_out");
        MoveColliderToEndPoint(character);
        Singleton<PlayerControler>.self.model.animator.PlayAnimation("teleport_in", false);


        yield return endPoint.PlayAnimationIn();
        character.EnableMovement();
        teleporting = false;
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        // The player must be grounded here, so leaving the trigger mid-air keeps the entry block
        // in place.
        if (collider.CompareTag("Player") && Singleton<PlayerControler>.self.isGrounded)
        {
            ignoredColliders.Remove(Singleton<PlayerControler>.self);
        }
    }
    void OnTriggerStay2D(Collider2D collider)
    {

        if (isInteractable && endPoint != null && collider.CompareTag("Player"))
        {
            if (ignoredColliders.Contains(Singleton<PlayerControler>.self))
            {
                return;
            }
            if (Singleton<PlayerControler>.self.isGrounded && !teleporting)
            {
                TeleportCharacterToEndPoint(Singleton<PlayerControler>.self);
            }
        }
    }
}
