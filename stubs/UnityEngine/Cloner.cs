// Stand-in for the copy that Unity's Object.Instantiate makes: new components, serialized fields copied, references into the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

internal static class Cloner
{
    private const int k_MaxDepth = 10;
    private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

    internal static Object Instantiate(Object original, Transform parent)
    {
        if (original == null)
            throw new ArgumentException("The Object you want to instantiate is null.");
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        switch (original)
        {
            case GameObject go:
                return CloneHierarchy(go, parent, map);
            case Component component:
                CloneHierarchy(component.m_GameObject, parent, map);
                return (Object)map[component];
            case ScriptableObject asset:
                var copy = (ScriptableObject)Activator.CreateInstance(asset.GetType(), true);
                CopyFields(asset, copy, map, 0);
                copy.name = asset.name + "(Clone)";
                return copy;
            default:
                Object shallow = original.CloneShallow();
                shallow.name = original.name + "(Clone)";
                return shallow;
        }
    }

    private static GameObject CloneHierarchy(GameObject original, Transform parent, Dictionary<object, object> map)
    {
        GameObject root = null;
        // If this runs inside an enclosing Host.Build, the clone's Awake and OnEnable wait until
        // that build finishes; Unity runs them before Instantiate returns.
        Host.Build(() =>
        {
            var pairs = new List<(Component, Component)>();
            root = CloneGameObject(original, map, pairs);
            root.name = original.name + "(Clone)";
            Transform t = root.transform;
            if (parent != null)
                t.SetParent(parent, false);
            else if (original.transform.m_Parent != null)
            {
                t.position = original.transform.position;
                t.rotation = original.transform.rotation;
            }
            foreach ((Component source, Component target) in pairs)
                CopyFields(source, target, map, 0);
        });
        return root;
    }

    private static GameObject CloneGameObject(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
    {
        var go = new GameObject(source.name);
        map[source] = go;
        go.m_ActiveSelf = source.m_ActiveSelf;
        go.layer = source.layer;
        go.tag = source.tag;
        go.hideFlags = source.hideFlags;
        Transform sourceTransform = source.transform;
        Transform transform = sourceTransform is RectTransform ? go.AddComponent<RectTransform>() : go.transform;
        transform.CopyValuesFrom(sourceTransform);
        map[sourceTransform] = transform;
        foreach (Component component in source.m_Components)
        {
            if (component is Transform || !component.alive)
                continue;
            var copy = (Component)Activator.CreateInstance(component.GetType(), true);
            go.Attach(copy);
            map[component] = copy;
            pairs.Add((component, copy));
        }
        foreach (Transform child in sourceTransform.m_Children)
        {
            Transform childCopy = CloneGameObject(child.m_GameObject, map, pairs).transform;
            childCopy.m_Parent = transform;
            transform.m_Children.Add(childCopy);
        }
        return go;
    }

    // Unity's rule: instance fields that are public or [SerializeField], not [NonSerialized], static, const or readonly.
    internal static FieldInfo[] SerializedFields(Type type)
    {
        if (s_Fields.TryGetValue(type, out FieldInfo[] cached))
            return cached;
        var fields = new List<FieldInfo>();
        for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsInitOnly && !field.IsLiteral && !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    fields.Add(field);
            }
        }
        return s_Fields[type] = fields.ToArray();
    }

    private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
    {
        foreach (FieldInfo field in SerializedFields(source.GetType()))
        {
            if (TryCopy(field.FieldType, field.GetValue(source), map, depth, out object value))
                field.SetValue(target, value);
        }
    }

    private static bool TryCopy(Type type, object value, Dictionary<object, object> map, int depth, out object result)
    {
        result = value;
        if (depth > k_MaxDepth)
            return false;
        if (typeof(Object).IsAssignableFrom(type))
        {
            if (value != null && map.TryGetValue(value, out object mapped))
                result = mapped;
            return true;
        }
        if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            return true;
        if (type.IsValueType)
        {
            if (Nullable.GetUnderlyingType(type) == null && value != null)
                CopyFields(value, value, map, depth + 1);
            return true;
        }
        if (type.IsArray)
        {
            Type elementType = type.GetElementType();
            if (type.GetArrayRank() != 1 || !IsSerializable(elementType))
                return false;
            if (value == null)
                return true;
            var array = (Array)value;
            Array copy = Array.CreateInstance(elementType, array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                TryCopy(elementType, array.GetValue(i), map, depth + 1, out object element);
                copy.SetValue(element, i);
            }
            result = copy;
            return true;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type elementType = type.GetGenericArguments()[0];
            if (!IsSerializable(elementType))
                return false;
            if (value == null)
                return true;
            var copy = (IList)Activator.CreateInstance(type);
            foreach (object item in (IList)value)
            {
                TryCopy(elementType, item, map, depth + 1, out object element);
                copy.Add(element);
            }
            result = copy;
            return true;
        }
        if (IsSerializableClass(type))
        {
            // A null stays null here; Unity's serializer does not support null for custom
            // serializable classes, so Unity's clone gets a new default instance.
            if (value == null)
                return true;
            // This copies the value's runtime type; Unity serializes by the field's declared type,
            // so an instance of a subclass would come back as the base type.
            object copy = CreateInstance(value.GetType());
            CopyFields(value, copy, map, depth + 1);
            result = copy;
            return true;
        }
        return false;
    }

    private static bool IsSerializable(Type type)
    {
        if (typeof(Object).IsAssignableFrom(type) || type.IsPrimitive || type.IsEnum || type == typeof(string))
            return true;
        if (type.IsValueType)
            return Nullable.GetUnderlyingType(type) == null;
        return IsSerializableClass(type);
    }

    private static bool IsSerializableClass(Type type) => type.IsClass && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && !typeof(Object).IsAssignableFrom(type)
        && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !(type.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);

    private static object CreateInstance(Type type)
    {
        try { return Activator.CreateInstance(type, true); }
        catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
    }
}
