// Stand-in for Unity's UnityEngine.Object.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    private static int s_NextInstanceID;

    private int m_InstanceID;
    private string m_Name = "";
    internal bool m_Destroyed;
    internal bool m_IsAsset;
    internal bool m_Dying;
    internal int m_Generation;

    public Object()
    {
        // IDs here count up from 1 for every object made, while Unity gives objects created at
        // runtime negative IDs.
        m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceID);
        m_IsAsset = Host.buildingAsset;
        m_Generation = Host.generation;
    }

    /// <summary>
    /// Besides destruction, an object stops being alive, and so equals null, once Host.generation
    /// differs from its own; Unity has no such rule.
    /// </summary>
    internal bool alive => !m_Destroyed && m_Generation == Host.generation;

    public string name
    {
        get => this is Component c && c.m_GameObject != null ? c.m_GameObject.name : m_Name;
        set
        {
            if (this is Component c && c.m_GameObject != null)
                c.m_GameObject.name = value;
            else
                m_Name = value;
        }
    }

    public HideFlags hideFlags { get; set; }

    public int GetInstanceID() => m_InstanceID;

    internal Object CloneShallow()
    {
        var copy = (Object)MemberwiseClone();
        copy.m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceID);
        copy.m_Destroyed = false;
        copy.m_Dying = false;
        copy.m_IsAsset = Host.buildingAsset;
        copy.m_Generation = Host.generation;
        return copy;
    }

    public static T Instantiate<T>(T original, Transform parent = null) where T : Object => (T)Cloner.Instantiate(original, parent);
    public static void Destroy(Object obj) => Host.Destroy(obj);
    public static void DestroyImmediate(Object obj) => Host.DestroyImmediate(obj, false);
    public static void DontDestroyOnLoad(Object target) => Host.DontDestroyOnLoad(target);

    public static T FindObjectOfType<T>() where T : Object
    {
        List<Object> found = Host.FindObjects(typeof(T));
        return found.Count > 0 ? (T)found[0] : null;
    }

    public static T[] FindObjectsOfType<T>() where T : Object => Host.FindObjects(typeof(T)).ConvertAll(o => (T)o).ToArray();

    private static bool CompareBaseObjects(Object lhs, Object rhs)
    {
        if ((object)lhs == null)
            return (object)rhs == null || !rhs.alive;
        return (object)rhs == null ? !lhs.alive : ReferenceEquals(lhs, rhs);
    }

    public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
    public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);
    public static implicit operator bool(Object exists) => !CompareBaseObjects(exists, null);

    public override bool Equals(object other) => (other == null || other is Object) && CompareBaseObjects(this, other as Object);

    public override int GetHashCode() => m_InstanceID;

    public override string ToString() => alive ? name + " (" + GetType().FullName + ")" : "null";
}
