/*
 * Classifies .NET types for the Brinonex serializer and lists the fields it writes.
 * GetMemberValueType picks the category each value is stored under. IsSerializable decides whether
 * a type can be saved at all, and GetSerializableFields walks a class hierarchy, keeping only
 * fields whose types pass that test. Types from the Unity engine assembly are handed to
 * SupportedUnityDataTypes, and prefab settings are read from a BrinonexSerializerPrefab component
 * on the object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Brinonex
{
    public static class TypeResolver
    {
        /// <summary>
        /// The assembly that holds GameObject. Its types are checked through
        /// SupportedUnityDataTypes and end the base-class walk in GetSerializableFields.
        /// </summary>
        private static readonly Assembly unityAssembly = typeof(GameObject).Assembly;
        /// <summary>
        /// Unity value types that count as primitives alongside the CLR primitives, string and
        /// decimal.
        /// </summary>
        private static readonly HashSet<Type> unityPrimitives = new HashSet<Type>
        {
            typeof(Vector2),
            typeof(Vector3),
            typeof(Vector4),
            typeof(Quaternion),
            typeof(Color),
            typeof(Rect),
            typeof(Keyframe),
            typeof(Vector2INT),
        };
        /// <summary>
        /// Primitives that IsPrimitiveWithConversion excludes; every other primitive, such as int,
        /// float or Vector3, reports true there.
        /// </summary>
        private static readonly HashSet<Type> primitivesWithoutConversion = new HashSet<Type>
        {
            typeof(string),
            typeof(bool),
            typeof(long),
            typeof(double),
        };

        public static Type TransformType
        {
            get { return typeof(Transform); }
        }
        public static Type GameObjectType
        {
            get { return typeof(GameObject); }
        }

        public static Type FindType(string assemblyQualifiedName)
        {
            return Type.GetType(assemblyQualifiedName);
        }

        /// <summary>
        /// Checks run in order and the first match wins, so a class deriving from
        /// UnityEngine.Object is a SceneReference, never ClassOrStruct. A type matching none of
        /// them, such as a dictionary or an interface, falls through to ClassOrStruct.
        /// </summary>
        public static MemberValueType GetMemberValueType(Type type)
        {
            if (IsPrimitive(type))
            {
                return MemberValueType.Primitive;
            }
            if (type.IsEnum)
            {
                return MemberValueType.Enum;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                return MemberValueType.SceneReference;
            }
            if (type.IsArray)
            {
                return MemberValueType.Array;
            }
            if (IsList(type))
            {
                return MemberValueType.List;
            }

            return MemberValueType.ClassOrStruct;
        }

        public static bool IsPrimitive(Type type)
        {
            // type.IsPrimitive covers bool, the integer types, char, float, double and the
            // native-int types; enums are not included.
            return type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || unityPrimitives.Contains(type);
        }
        public static bool IsPrimitiveWithConversion(Type type)
        {
            return IsPrimitive(type) && !primitivesWithoutConversion.Contains(type);
        }

        public static bool IsSerializable(Type type)
        {
            // Passing true also matches the attribute through inheritance, so excluding a type can
            // reach its subclasses.
            if (type.IsDefined(typeof(BrinonexNonSerializedAttribute), true))
            {
                return false;
            }
            if (IsPrimitive(type) || type.IsEnum || typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                // Only one-dimensional arrays pass: int[,] is rejected, while int[][] passes
                // because its element type int[] is itself rank 1.
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            if (type.Assembly == unityAssembly)
            {
                return SupportedUnityDataTypes.IsTypeSupported(type);
            }

            // Other types need the Serializable flag, must not be generic and must not come from
            // the core library assembly, so a user struct without [Serializable] is rejected. Only
            // the type itself is checked here, not its fields.
            return !type.IsGenericType && (type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly;
        }

        public static FieldInfo[] GetSerializableFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();

            // Walks from the type toward its bases and stops at the first type from the Unity
            // engine or core library assembly.
            for (Type current = type; current != null && current.Assembly != unityAssembly && current.Assembly != typeof(object).Assembly; current = current.BaseType)
            {
                FieldInfo[] declared = current.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                List<FieldInfo> serializable = new List<FieldInfo>();

                for (int i = 0; i < declared.Length; i++)
                {
                    if (IsSerializableField(declared[i]))
                    {
                        serializable.Add(declared[i]);
                    }
                }

                // Inserting each level at the front puts base-class fields first: for C : B : A
                // the result lists A's fields, then B's, then C's, each level in the order
                // GetFields returns.
                fields.InsertRange(0, serializable);
            }

            return fields.ToArray();
        }
        private static bool IsSerializableField(FieldInfo field)
        {
            // Only public instance fields arrive here; [NonSerialized], readonly and
            // Brinonex-excluded fields are dropped before the type check.
            if (field.IsNotSerialized || field.IsInitOnly || field.IsDefined(typeof(BrinonexNonSerializedAttribute), true))
            {
                return false;
            }

            return IsSerializable(field.FieldType);
        }

        public static PropertyInfo[] GetSerializableProperties(Type type)
        {
            return SupportedUnityDataTypes.GetProperties(type);
        }

        public static bool ShouldSerializeChildren(GameObject gameObject)
        {
            BrinonexSerializerPrefab prefab = gameObject.GetComponent<BrinonexSerializerPrefab>();

            // An object with no BrinonexSerializerPrefab always has its children serialized.
            return prefab == null || prefab.canSaveChildren;
        }
        public static long GetPrefabID(GameObject gameObject)
        {
            BrinonexSerializerPrefab prefab = gameObject.GetComponent<BrinonexSerializerPrefab>();

            // -1 marks an object without a BrinonexSerializerPrefab component.
            return prefab == null ? -1 : prefab.databaseID;
        }

        private static bool IsList(Type type)
        {
            // Only List<T> itself counts, not other generic collections or non-generic subclasses
            // of a List.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }
    }
}
