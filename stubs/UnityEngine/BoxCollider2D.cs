// Stand-in for Unity's UnityEngine.BoxCollider2D (engine not available here).
using System;

namespace UnityEngine;

public class BoxCollider2D : Collider2D
{
    [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);
    [SerializeField] private float m_EdgeRadius;

    public Vector2 size { get => m_Size; set => m_Size = value; }
    public float edgeRadius { get => m_EdgeRadius; set => m_EdgeRadius = value; }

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
