/*
 * Receives 2D trigger stay and exit messages relayed from another object.
 */
using UnityEngine;

public interface IPhysicsMessageReceiver
{
    void OnTriggerStay2D(Collider2D collider);
    void OnTriggerExit2D(Collider2D collider);
}
