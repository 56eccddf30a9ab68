/*
 * Impulse receiver whose removal disables the 2D colliders on itself and its active children.
 */
using UnityEngine;

public class Obstacle : ImpulseReceiver
{
    public virtual void Remove()
    {
        foreach (var collider in GetComponentsInChildren<Collider2D>())
        {
            collider.enabled = false;
        }
    }
}
