// Stand-in for Unity's UnityEngine.Collider2D (engine not available here).
namespace UnityEngine;

public abstract class Collider2D : Behaviour
{
    [SerializeField] private bool m_IsTrigger;
    [SerializeField] private Vector2 m_Offset;

    public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    public Vector2 offset { get => m_Offset; set => m_Offset = value; }

    public Bounds bounds => GetWorldBounds();
    public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

    public bool OverlapPoint(Vector2 point) => ContainsPoint(point);

    internal bool isActiveForQueries => enabled && gameObject != null && gameObject.activeInHierarchy;

    internal abstract Bounds GetWorldBounds();

    internal abstract bool ContainsPoint(Vector2 point);

    // direction is normalized; distance is measured along it from origin.
    internal abstract bool RaycastShape(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal);

    internal static Bounds BoundsOfPoints(Vector2[] points, float z)
    {
        if (points.Length == 0)
            return new Bounds(new Vector3(0f, 0f, z), Vector3.zero);
        Vector2 min = points[0];
        Vector2 max = points[0];
        for (int i = 1; i < points.Length; i++)
        {
            min = Vector2.Min(min, points[i]);
            max = Vector2.Max(max, points[i]);
        }
        var result = new Bounds();
        result.SetMinMax(new Vector3(min.x, min.y, z), new Vector3(max.x, max.y, z));
        return result;
    }

    internal static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

    // Outward normal of a world edge, facing against the ray.
    internal static Vector2 EdgeNormalFacing(Vector2 edge, Vector2 direction)
    {
        Vector2 n = new Vector2(-edge.y, edge.x).normalized;
        if (Vector2.Dot(n, direction) > 0f)
            n = -n;
        return new Vector2(n.x + 0f, n.y + 0f);
    }
}
