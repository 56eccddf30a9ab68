/*
 * Helpers to instantiate a prefab while keeping its name, and to destroy every child of a
 * transform.
 */
using UnityEngine;

public static class ObjectUtility
{
    public static T CreateInstance<T>(T prefab) where T : Object
    {
        T instance = Object.Instantiate(prefab);
        instance.name = prefab.name;

        return instance;
    }

    public static void ClearTransform(Transform transform)
    {
        // Iterating backwards keeps the indices valid, because destroyed children leave the list
        // at once.
        for (int i = transform.childCount - 1; i >= 0; --i)
        {
            Object.DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }
}
