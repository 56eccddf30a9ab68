/*
 * Marks a room in the scene by its 2D area collider.
 */
using UnityEngine;

public class SceneRoom : MonoBehaviour
{
    public Collider2D area;
}
