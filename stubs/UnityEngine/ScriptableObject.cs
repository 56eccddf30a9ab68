// Stand-in for Unity's UnityEngine.ScriptableObject.
using System;

namespace UnityEngine;

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject
    {
        ScriptableObject instance = CreateUninitialized(typeof(T));
        instance.Wake();
        return (T)instance;
    }

    internal static ScriptableObject CreateUninitialized(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);

    internal void Wake()
    {
        Host.Call(this, "Awake");
        Host.Call(this, "OnEnable");
    }
}
