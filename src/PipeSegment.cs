/*
 * Grid cell of a pipe. The enum lists sides clockwise from Top, so an entry side maps directly to
 * a rotation. Each segment takes trigger messages forwarded from a separate passer. End segments
 * open a hatch and a trigger, and a grounded player standing on the block collider is then
 * reported to the owning PipeSystem. A segment skips that report for a player it was told to
 * ignore, until that player leaves.
 */
using System.Collections.Generic;
using Brinonex;
using UnityEngine;

public enum PipeSide
{
    Top,
    Right,
    Bottom,
    Left
}

public class PipeSegment : MonoBehaviour, IPhysicsMessageReceiver
{
    [Header("Options")]
    public PipeSide entranceSide;
    public PipeSide exitSide = PipeSide.Bottom;
    [Header("References")]
    [BrinonexNonSerialized] public SpriteRenderer model;
    [BrinonexNonSerialized] public SpriteRenderer hatch;
    [BrinonexNonSerialized] public PhyisicsMessagePasser trigger;
    [BrinonexNonSerialized] public Transform entryAnchor;
    [BrinonexNonSerialized] public Transform exitAnchor;
    [BrinonexNonSerialized] public PipeSystem pipeSystem;
    [BrinonexNonSerialized] public Collider2D blockCollider;

    HashSet<ICharacterControler> ignoredColliders = new HashSet<ICharacterControler>();
    private void Awake()
    {
        trigger.receiver = this;
    }

    public virtual void SetOrientation(PipeSide entrySide, PipeSide exitSide)
    {
        entranceSide = entrySide;
        this.exitSide = exitSide;

        // Top=0, Right=1, Bottom=2 and Left=3 give 0, -90, -180 and -270 degrees, a clockwise
        // quarter turn per side.
        transform.rotation = Quaternion.Euler(0, 0, (int)entrySide * -90);
    }
    public void EnableEntrance()
    {
        trigger.usedCollider.enabled = true;
        hatch.enabled = true;
    }
    public void DisableEntrance()
    {
        trigger.usedCollider.enabled = false;
        hatch.enabled = false;
    }
    public void IgnoreNextColliderEntrance(ICharacterControler controler)
    {
        ignoredColliders.Add(controler);
    }

    public void OnTriggerStay2D(Collider2D collider)
    {
        if (pipeSystem && collider.CompareTag("Player") && Singleton<PlayerControler>.self.isGrounded && !ignoredColliders.Contains(Singleton<PlayerControler>.self) && Singleton<PlayerControler>.self.HasFeetOnCollider(blockCollider))
        {
            pipeSystem.RegisterPlayerTrigger(this);
        }
    }
    public void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            // This clears the skip set by IgnoreNextColliderEntrance, so a player who arrived
            // through this end can enter it again after stepping out.
            ignoredColliders.Remove(Singleton<PlayerControler>.self);
        }
    }
}
