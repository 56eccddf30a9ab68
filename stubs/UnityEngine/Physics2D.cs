// Stand-in for Unity's UnityEngine.Physics2D (queries and trigger messages), RaycastHit2D and Rigidbody2D (marks a body that moves, so its colliders get trigger messages).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Physics2D
{
    private const float k_Tolerance = 0.01f * 2f;

    private static Dictionary<(int, int), (Collider2D a, Collider2D b)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        RaycastHit2D nearest = new RaycastHit2D();
        Vector2 dir = direction.normalized;
        if (dir == Vector2.zero || distance < 0f)
            return nearest;
        float nearestDistance = float.PositiveInfinity;
        foreach (Collider2D collider in QueryColliders(layerMask))
        {
            if (!collider.RaycastShape(origin, dir, out float hitDistance, out Vector2 normal) || hitDistance > distance || hitDistance >= nearestDistance)
                continue;
            nearestDistance = hitDistance;
            nearest = new RaycastHit2D(collider, origin + dir * hitDistance, normal, hitDistance);
        }
        return nearest;
    }

    public static Collider2D OverlapPoint(Vector2 point, int layerMask) => QueryColliders(layerMask).Find(c => c.ContainsPoint(point));

    private static List<Collider2D> QueryColliders(int layerMask) => ActiveColliders().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0);

    private static List<Collider2D> ActiveColliders()
    {
        var result = new List<Collider2D>();
        foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
        {
            if (collider != null && collider.isActiveForQueries)
                result.Add(collider);
        }
        return result;
    }

    // Called by the player loop after each fixed step: sends OnTriggerEnter2D/Stay2D/Exit2D for pairs where one body has a Rigidbody2D.
    internal static void Simulate()
    {
        List<Collider2D> colliders = ActiveColliders();
        var now = new Dictionary<(int, int), (Collider2D a, Collider2D b)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || (a.attachedRigidbody == null && b.attachedRigidbody == null) || !Overlap(a, b))
                    continue;
                if (a.GetInstanceID() > b.GetInstanceID())
                    (a, b) = (b, a);
                now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b);
            }
        }
        var messages = new List<(string message, (Collider2D a, Collider2D b) pair)>();
        foreach (var entry in touching)
        {
            if (!now.ContainsKey(entry.Key))
                messages.Add(("OnTriggerExit2D", entry.Value));
        }
        foreach (var entry in now)
            messages.Add((touching.ContainsKey(entry.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", entry.Value));
        touching = now;
        foreach (var (message, pair) in messages)
        {
            Send(pair.a, message, pair.b);
            Send(pair.b, message, pair.a);
        }
    }

    private static void Send(Collider2D receiver, string message, Collider2D other)
    {
        if (receiver == null || receiver.gameObject == null)
            return;
        receiver.gameObject.SendMessage(message, other);
        Rigidbody2D body = receiver.attachedRigidbody;
        if (body != null && body.gameObject != receiver.gameObject)
            body.gameObject.SendMessage(message, other);
    }

    internal static void Reset() => touching.Clear();

    private static bool Overlap(Collider2D a, Collider2D b)
    {
        if (a is CircleCollider2D circleA && b is CircleCollider2D circleB)
        {
            float reach = circleA.worldRadius + circleB.worldRadius + k_Tolerance;
            return (circleA.worldCenter - circleB.worldCenter).sqrMagnitude <= reach * reach;
        }
        if (a is CircleCollider2D circle)
            return CircleTouchesBounds(circle, b.bounds);
        if (b is CircleCollider2D circle2)
            return CircleTouchesBounds(circle2, a.bounds);
        Vector3 minA = a.bounds.min, maxA = a.bounds.max, minB = b.bounds.min, maxB = b.bounds.max;
        // Two shapes that are not circles are tested as bounds boxes widened by k_Tolerance,
        // whereas Unity tests the colliders' own shapes.
        return minA.x <= maxB.x + k_Tolerance && maxA.x + k_Tolerance >= minB.x && minA.y <= maxB.y + k_Tolerance && maxA.y + k_Tolerance >= minB.y;
    }

    private static bool CircleTouchesBounds(CircleCollider2D circle, Bounds box)
    {
        Vector2 c = circle.worldCenter;
        Vector2 closest = new Vector2(Math.Max(box.min.x, Math.Min(c.x, box.max.x)), Math.Max(box.min.y, Math.Min(c.y, box.max.y)));
        float reach = circle.worldRadius + k_Tolerance;
        return (closest - c).sqrMagnitude <= reach * reach;
    }
}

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

public class Rigidbody2D : Component
{
    /// <summary>
    /// A new body starts kinematic in this stub, unlike Unity, where a new Rigidbody2D is dynamic
    /// and isKinematic is false; no forces or motion act on it here.
    /// </summary>
    [field: SerializeField] public bool isKinematic { get; set; } = true;
}
