/*
 * Scene tile storing its grid index and chosen sprite variation.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    public Vector2INT index;
    public int variation;
}
