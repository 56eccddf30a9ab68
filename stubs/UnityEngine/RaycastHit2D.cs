// Stand-in for Unity's UnityEngine.RaycastHit2D (engine not available here).
namespace UnityEngine;

public struct RaycastHit2D
{
    internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
    {
        this.collider = collider;
        this.point = point;
        this.normal = normal;
        this.distance = distance;
    }

    public Vector2 point { get; set; }
    public Vector2 normal { get; set; }
    public float distance { get; set; }
    public Collider2D collider { get; }
    public Transform transform => collider != null ? collider.transform : null;

    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}
