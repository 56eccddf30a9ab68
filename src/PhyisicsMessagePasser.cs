/*
 * Relays trigger stay and exit messages from this object to receiver. Unity does not serialize
 * interface fields, so receiver must be set from code before any trigger fires.
 */
using UnityEngine;

public class PhyisicsMessagePasser : MonoBehaviour
{
    public IPhysicsMessageReceiver receiver;
    public Collider2D usedCollider;

    private void OnTriggerStay2D(Collider2D collider)
    {
        receiver.OnTriggerStay2D(collider);
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        receiver.OnTriggerExit2D(collider);
    }
}
