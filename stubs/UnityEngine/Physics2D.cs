// Stand-in for Unity's UnityEngine.Physics2D: queries and trigger messages (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;
        public static float defaultContactOffset = 0.01f;

        private struct TriggerPair
        {
            public Collider2D a;
            public Collider2D b;
        }

        private static Dictionary<(int, int), TriggerPair> touching = new Dictionary<(int, int), TriggerPair>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero || distance < 0f)
                return nearest;

            float nearestDistance = float.PositiveInfinity;
            foreach (Collider2D collider in QueryColliders(layerMask))
            {
                if (!collider.RaycastShape(origin, dir, out float hitDistance, out Vector2 normal))
                    continue;
                if (hitDistance == 0f && !queriesStartInColliders && collider.ContainsPoint(origin))
                    continue;
                if (hitDistance > distance || hitDistance >= nearestDistance)
                    continue;
                nearestDistance = hitDistance;
                float fraction = float.IsInfinity(distance) ? 0f : hitDistance / distance;
                nearest = new RaycastHit2D(collider, origin + dir * hitDistance, normal, hitDistance, fraction);
            }
            return nearest;
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            return OverlapPoint(point, DefaultRaycastLayers);
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (Collider2D collider in QueryColliders(layerMask))
            {
                if (collider.ContainsPoint(point))
                    return collider;
            }
            return null;
        }

        private static List<Collider2D> QueryColliders(int layerMask)
        {
            var result = new List<Collider2D>();
            foreach (Collider2D collider in ActiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                if (collider.isTrigger && !queriesHitTriggers)
                    continue;
                result.Add(collider);
            }
            return result;
        }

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
            var now = new Dictionary<(int, int), TriggerPair>();

            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger)
                        continue;
                    if (a.gameObject == b.gameObject)
                        continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null)
                        continue;
                    if (!Overlap(a, b))
                        continue;
                    if (a.GetInstanceID() > b.GetInstanceID())
                    {
                        Collider2D swap = a;
                        a = b;
                        b = swap;
                    }
                    now[(a.GetInstanceID(), b.GetInstanceID())] = new TriggerPair { a = a, b = b };
                }
            }

            var messages = new List<(string message, TriggerPair pair)>();
            foreach (var entry in touching)
            {
                if (!now.ContainsKey(entry.Key))
                    messages.Add(("OnTriggerExit2D", entry.Value));
            }
            foreach (var entry in now)
            {
                messages.Add((touching.ContainsKey(entry.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", entry.Value));
            }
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
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            float tolerance = defaultContactOffset * 2f;

            if (a is CircleCollider2D circleA && b is CircleCollider2D circleB)
            {
                float reach = circleA.worldRadius + circleB.worldRadius + tolerance;
                return (circleA.worldCenter - circleB.worldCenter).sqrMagnitude <= reach * reach;
            }
            if (a is CircleCollider2D circle && !(b is CircleCollider2D))
                return CircleTouchesBounds(circle, b.bounds, tolerance);
            if (b is CircleCollider2D circle2 && !(a is CircleCollider2D))
                return CircleTouchesBounds(circle2, a.bounds, tolerance);

            Bounds boundsA = a.bounds;
            Bounds boundsB = b.bounds;
            Vector3 minA = boundsA.min;
            Vector3 maxA = boundsA.max;
            Vector3 minB = boundsB.min;
            Vector3 maxB = boundsB.max;
            return minA.x <= maxB.x + tolerance && maxA.x + tolerance >= minB.x
                && minA.y <= maxB.y + tolerance && maxA.y + tolerance >= minB.y;
        }

        private static bool CircleTouchesBounds(CircleCollider2D circle, Bounds box, float tolerance)
        {
            Vector2 c = circle.worldCenter;
            Vector2 closest = new Vector2(
                Math.Max(box.min.x, Math.Min(c.x, box.max.x)),
                Math.Max(box.min.y, Math.Min(c.y, box.max.y)));
            float reach = circle.worldRadius + tolerance;
            return (closest - c).sqrMagnitude <= reach * reach;
        }
    }
}
