/*
 * Block that breaks after the player has stood on it and then walks off. While it is interactable,
 * trigger contact with the player's feet on the collision box arms a flag. The next player exit
 * from the trigger then removes the block, swaps the idle sprite for the shattering Spine model
 * and plays a random shatter sound. The interactable state turns the collider on or off and tints
 * both models.
 */
using System.Collections.Generic;
using Brinonex;
using UnityEngine;

public class ObstacleShatteringBlock : Obstacle
{
    [Header("References")]
    [BrinonexNonSerialized] public SpriteRenderer modelIdle;
    [BrinonexNonSerialized] public Spine.Unity.SkeletonAnimation modelShattering;
    [BrinonexNonSerialized] public Collider2D collisionBox;

    bool playerInTrigger;
    void SetModelShattering()
    {
        modelIdle.gameObject.SetActive(false);
        modelShattering.gameObject.SetActive(true);
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        // Exiting alone is not enough: a player who brushes the trigger without landing on the
        // block leaves it intact.
        if (other.CompareTag("Player") && playerInTrigger)
        {
            Remove();
        }
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if (isInteractable && other.CompareTag("Player"))
        {
            var character = other.GetComponent<ICharacterControler>();
            if (character.HasFeetOnCollider(collisionBox))
            {
                playerInTrigger = true;
            }
        }
    }
    public override void Remove()
    {
        base.Remove();
        SetModelShattering();

        Sound.PlaySFXRandomFromGroup("Shatter");
    }
    public override void SetInteractable()
    {
        base.SetInteractable();
        collisionBox.enabled = true;
        modelIdle.color = Color.white;
        modelShattering.SetColor(Color.white);
    }   
    public override void SetNoninteractable()
    {
        base.SetNoninteractable();
        collisionBox.enabled = false;
        modelIdle.color = ColorExtensions.sceneBackgroundColor;
        modelShattering.SetColor(ColorExtensions.sceneBackgroundColor);
    }
}
