/*
 * Whitelist of Unity types and the public properties of each that get serialized; the serializer
 * reads GameObject and built-in component state only through these lists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Brinonex
{
    public static class SupportedUnityDataTypes
    {
        /// <summary>
        /// Each PropertyInfo is looked up by name once, when this static dictionary is built, and
        /// the same arrays are shared by every later call.
        /// </summary>
        static Dictionary<Type, PropertyInfo[]> supportedTypes = new Dictionary<Type, PropertyInfo[]>
        {
            {typeof(GameObject), new PropertyInfo[]
                {
                    typeof(GameObject).GetProperty("name"),
                }
            },
            {typeof(Transform), new PropertyInfo[]
                {
                    typeof(Transform).GetProperty("localPosition"),
                    typeof(Transform).GetProperty("localRotation"),
                    typeof(Transform).GetProperty("localScale")
                }
            },
            {typeof(Camera), new PropertyInfo[]
                {
                    typeof(Camera).GetProperty("orthographicSize")
                }
            },
            {typeof(SpriteRenderer), new PropertyInfo[]
                {
                    typeof(SpriteRenderer).GetProperty("flipX"),
                    typeof(SpriteRenderer).GetProperty("flipY"),
                    typeof(SpriteRenderer).GetProperty("color"),
                    typeof(SpriteRenderer).GetProperty("sortingLayerName"),
                    typeof(SpriteRenderer).GetProperty("sortingOrder"),
                    typeof(SpriteRenderer).GetProperty("drawMode"),
                    typeof(SpriteRenderer).GetProperty("maskInteraction"),
                }
            },
            {typeof(CircleCollider2D), new PropertyInfo[]
                {
                    typeof(CircleCollider2D).GetProperty("isTrigger"),
                    typeof(CircleCollider2D).GetProperty("radius"),
                    typeof(CircleCollider2D).GetProperty("offset"),
                }
            },
            {typeof(BoxCollider2D), new PropertyInfo[]
                {
                    typeof(BoxCollider2D).GetProperty("isTrigger"),
                    typeof(BoxCollider2D).GetProperty("size"),
                    typeof(BoxCollider2D).GetProperty("offset"),
                    typeof(BoxCollider2D).GetProperty("edgeRadius"),
                }
            },
            {typeof(PolygonCollider2D), new PropertyInfo[]
                {
                    typeof(PolygonCollider2D).GetProperty("isTrigger"),
                    typeof(PolygonCollider2D).GetProperty("points"),
                    typeof(PolygonCollider2D).GetProperty("offset"),
                }
            },
            {typeof(AnimationCurve), new PropertyInfo[]
                {
                    typeof(AnimationCurve).GetProperty("keys"),
                    typeof(AnimationCurve).GetProperty("preWrapMode"),
                    typeof(AnimationCurve).GetProperty("postWrapMode"),
                }
            },
            {typeof(Keyframe), new PropertyInfo[]
                {
                    typeof(Keyframe).GetProperty("time"),
                    typeof(Keyframe).GetProperty("value"),
                    typeof(Keyframe).GetProperty("inTangent"),
                    typeof(Keyframe).GetProperty("outTangent"),
                    typeof(Keyframe).GetProperty("tangentMode")
                }
            },
        };

        /// <summary>
        /// Membership test against the same keys that GetProperties reads.
        /// </summary>
        public static bool IsTypeSupported(Type type)
        {
            return supportedTypes.ContainsKey(type);
        }

        /// <summary>
        /// Looks the type up by exact key, so a subclass of a listed type is not matched.
        /// </summary>
        public static PropertyInfo[] GetProperties(Type type)
        {
            PropertyInfo[] info = null;

            // Listed arrays are returned as they are, shared with every caller.
            if (supportedTypes.TryGetValue(type, out info))
            {
                return info;
            }

            // An unlisted type gives an empty array, so callers loop zero times instead of
            // checking for null; for example a Rigidbody2D yields no members.
            return new PropertyInfo[0];
        }
    }
}
