/*
 * Trap that, while interactable, reports its damage to GameManager whenever an object tagged
 * Player enters its trigger.
 */
using UnityEngine;

public class TriggerEnterTrap : ImpulseReceiver
{
    [Header("Options - TriggerEnterTrap")]
    public float damage = 1f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isInteractable && other.CompareTag("Player"))
        {
            GameManager.RegisterPlayerDamaged(this, damage);
        }
    }
}
