// Stand-in for Unity's UnityEngine.Collider2D and its BoxCollider2D, CircleCollider2D and PolygonCollider2D.
using System;

namespace UnityEngine;

public abstract class Collider2D : Behaviour
{
    [SerializeField] private bool m_IsTrigger;
    [SerializeField] private Vector2 m_Offset;

    public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    public Vector2 offset { get => m_Offset; set => m_Offset = value; }

    public Bounds bounds => GetWorldBounds();
    public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    internal bool isActiveForQueries => enabled && gameObject != null && gameObject.activeInHierarchy;

    internal virtual Bounds GetWorldBounds() => new Bounds(transform.position, Vector3.zero);

    internal virtual bool ContainsPoint(Vector2 point) => false;

    // direction is normalized; distance is measured along it from origin.
    internal virtual bool RaycastShape(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
    {
        distance = 0f;
        normal = Vector2.zero;
        return false;
    }

    internal static Bounds BoundsOfPoints(Vector2[] points, float z)
    {
        if (points.Length == 0)
            return new Bounds(new Vector3(0f, 0f, z), Vector3.zero);
        Vector2 min = points[0], max = points[0];
        for (int i = 1; i < points.Length; i++)
        {
            min = Vector2.Min(min, points[i]);
            max = Vector2.Max(max, points[i]);
        }
        var result = new Bounds();
        result.SetMinMax(new Vector3(min.x, min.y, z), new Vector3(max.x, max.y, z));
        return result;
    }

    // Outward normal of a world edge, facing against the ray.
    internal static Vector2 EdgeNormalFacing(Vector2 edge, Vector2 direction)
    {
        Vector2 n = new Vector2(-edge.y, edge.x).normalized;
        if (Vector2.Dot(n, direction) > 0f)
            n = -n;
        return new Vector2(n.x + 0f, n.y + 0f);
    }
}

public class BoxCollider2D : Collider2D
{
    [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);
    [SerializeField] private float m_EdgeRadius;

    public Vector2 size { get => m_Size; set => m_Size = value; }
    public float edgeRadius { get => m_EdgeRadius; set => m_EdgeRadius = value; }

    /// <summary>
    /// Edge radius only enlarges the box, so its corners stay square; in Unity the radius rounds
    /// the corners.
    /// </summary>
    private Vector2 localHalfSize => new Vector2(Math.Abs(m_Size.x) * 0.5f + m_EdgeRadius, Math.Abs(m_Size.y) * 0.5f + m_EdgeRadius);

    internal Vector2[] GetWorldCorners()
    {
        Vector2 h = localHalfSize;
        Vector2 c = offset;
        return new Vector2[]
        {
            transform.TransformPoint(new Vector3(c.x - h.x, c.y - h.y, 0f)),
            transform.TransformPoint(new Vector3(c.x + h.x, c.y - h.y, 0f)),
            transform.TransformPoint(new Vector3(c.x + h.x, c.y + h.y, 0f)),
            transform.TransformPoint(new Vector3(c.x - h.x, c.y + h.y, 0f)),
        };
    }

    internal override Bounds GetWorldBounds() => BoundsOfPoints(GetWorldCorners(), transform.position.z);

    internal override bool ContainsPoint(Vector2 point)
    {
        Vector2 local = (Vector2)transform.InverseTransformPoint(point) - offset;
        Vector2 h = localHalfSize;
        return Math.Abs(local.x) <= h.x && Math.Abs(local.y) <= h.y;
    }

    internal override bool RaycastShape(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
    {
        distance = 0f;
        normal = Vector2.zero;
        Vector2 o = (Vector2)transform.InverseTransformPoint(origin) - offset;
        Vector2 d = (Vector2)transform.InverseTransformPoint(origin + direction) - offset - o;
        Vector2 h = localHalfSize;

        if (Math.Abs(o.x) <= h.x && Math.Abs(o.y) <= h.y)
        {
            normal = -direction;
            return true;
        }
        float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
        float[] ov = { o.x, o.y }, dv = { d.x, d.y }, hv = { h.x, h.y }, nv = new float[2];
        for (int axis = 0; axis < 2; axis++)
        {
            if (Math.Abs(dv[axis]) < 1e-9f)
            {
                if (Math.Abs(ov[axis]) > hv[axis])
                    return false;
                continue;
            }
            float t1 = (-hv[axis] - ov[axis]) / dv[axis], t2 = (hv[axis] - ov[axis]) / dv[axis];
            if (t1 > t2)
                (t1, t2) = (t2, t1);
            if (t1 > tMin)
            {
                tMin = t1;
                nv = new float[2];
                nv[axis] = dv[axis] > 0f ? -1f : 1f;
            }
            if (t2 < tMax)
                tMax = t2;
        }
        if (tMin > tMax || tMax < 0f || tMin < 0f)
            return false;
        Vector2 localEdge = new Vector2(-nv[1], nv[0]);
        Vector2 worldEdge = (Vector2)transform.TransformPoint(localEdge) - (Vector2)transform.TransformPoint(Vector3.zero);
        distance = tMin;
        normal = EdgeNormalFacing(worldEdge, direction);
        return true;
    }
}

/// <summary>
/// RaycastShape is not overridden, so a ray test against a circle takes the base result of no hit;
/// Unity's raycasts do hit circle colliders.
/// </summary>
public class CircleCollider2D : Collider2D
{
    [SerializeField] private float m_Radius = 0.5f;

    public float radius { get => m_Radius; set => m_Radius = value; }

    internal Vector2 worldCenter => transform.TransformPoint(offset);

    internal float worldRadius => m_Radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));

    internal override Bounds GetWorldBounds() => new Bounds(new Vector3(worldCenter.x, worldCenter.y, transform.position.z), new Vector3(worldRadius * 2f, worldRadius * 2f, 0f));

    internal override bool ContainsPoint(Vector2 point) => (point - worldCenter).sqrMagnitude <= worldRadius * worldRadius;
}

public class PolygonCollider2D : Collider2D
{
    /// <summary>
    /// This type has no shape: its bounds are a point at the transform, it contains no point and no
    /// ray hits it, unlike Unity's polygon collider.
    /// </summary>
    public Vector2[] points { get; set; }
}
