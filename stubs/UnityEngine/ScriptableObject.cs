// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here).
using System;

namespace UnityEngine;

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

    public static ScriptableObject CreateInstance(Type type)
    {
        ScriptableObject instance = CreateUninitialized(type);
        instance.Wake();
        return instance;
    }

    internal static ScriptableObject CreateUninitialized(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);

    internal void Wake()
    {
        Host.Call(this, "Awake");
        Host.Call(this, "OnEnable");
    }
}
