// Stand-in for Unity's UnityEngine.CircleCollider2D (engine not available here).
using System;

namespace UnityEngine;

public class CircleCollider2D : Collider2D
{
    [SerializeField] private float m_Radius = 0.5f;

    public float radius { get => m_Radius; set => m_Radius = value; }

    internal Vector2 worldCenter => transform.TransformPoint(offset);

    internal float worldRadius
    {
        get
        {
            Vector3 scale = transform.lossyScale;
            return m_Radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        }
    }

    internal override Bounds GetWorldBounds()
    {
        float r = worldRadius;
        Vector2 c = worldCenter;
        return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(r * 2f, r * 2f, 0f));
    }

    internal override bool ContainsPoint(Vector2 point)
    {
        float r = worldRadius;
        return (point - worldCenter).sqrMagnitude <= r * r;
    }

    internal override bool RaycastShape(Vector2 origin, Vector2 direction, out float distance, out Vector2 normal)
    {
        distance = 0f;
        normal = Vector2.zero;

        Vector2 c = worldCenter;
        float r = worldRadius;
        Vector2 m = origin - c;
        float cTerm = m.sqrMagnitude - r * r;
        if (cTerm <= 0f)
        {
            normal = -direction;
            return true;
        }
        float b = Vector2.Dot(m, direction);
        if (b > 0f)
            return false;
        float discriminant = b * b - cTerm;
        if (discriminant < 0f)
            return false;
        distance = -b - (float)Math.Sqrt(discriminant);
        normal = (origin + direction * distance - c).normalized;
        return true;
    }
}
