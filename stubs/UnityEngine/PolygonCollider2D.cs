// Stand-in for Unity's UnityEngine.PolygonCollider2D (engine not available here).
namespace UnityEngine;

public class PolygonCollider2D : Collider2D
{
    [SerializeField] private Vector2[] m_Points = new Vector2[0];

    public Vector2[] points
    {
        get => (Vector2[])m_Points.Clone();
        set => m_Points = value != null ? (Vector2[])value.Clone() : new Vector2[0];
    }

    internal Vector2[] GetWorldPoints()
    {
        var result = new Vector2[m_Points.Length];
        for (int i = 0; i < m_Points.Length; i++)
            result[i] = transform.TransformPoint(m_Points[i] + offset);
        return result;
    }

    internal override Bounds GetWorldBounds()
    {
        Vector2[] world = GetWorldPoints();
        if (world.Length == 0)
            return new Bounds(transform.position, Vector3.zero);
        return BoundsOfPoints(world, transform.position.z);
    }

    internal override bool ContainsPoint(Vector2 point) => Contains(GetWorldPoints(), point);

    private static bool Contains(Vector2[] polygon, Vector2 point)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            Vector2 a = polygon[i];
            Vector2 b = polygon[j];
            if ((a.y > point.y) != (b.y > point.y)
                && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                inside = !inside;
        }
        return inside;
    }

    internal override bool RaycastShape(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
    {
        distance = 0f;
        normal = Vector2.zero;

        Vector2[] polygon = GetWorldPoints();
        if (polygon.Length < 3)
            return false;
        if (Contains(polygon, origin))
        {
            normal = -direction;
            return true;
        }

        bool found = false;
        float best = float.PositiveInfinity;
        for (int i = 0; i < polygon.Length; i++)
        {
            Vector2 a = polygon[i];
            Vector2 edge = polygon[(i + 1) % polygon.Length] - a;
            float denominator = Cross(direction, edge);
            if (denominator > -1e-9f && denominator < 1e-9f)
                continue;
            Vector2 toA = a - origin;
            float t = Cross(toA, edge) / denominator;
            float u = Cross(toA, direction) / denominator;
            if (t >= 0f && u >= 0f && u <= 1f && t < best)
            {
                best = t;
                normal = EdgeNormalFacing(edge, direction);
                found = true;
            }
        }
        if (found)
            distance = best;
        return found;
    }
}
