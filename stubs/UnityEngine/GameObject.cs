// Stand-in for Unity's UnityEngine.GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> m_Components = new List<Component>();
    internal bool m_ActiveSelf = true;
    internal bool m_DontDestroyOnLoad;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name)
    {
        this.name = name;
        m_Components.Add(new Transform { m_GameObject = this });
        Host.Register(this);
    }

    public GameObject(string name, params Type[] components) : this(name)
    {
        foreach (Type type in components)
            AddComponent(type);
    }

    public Transform transform => (Transform)m_Components[0];
    public GameObject gameObject => this;
    public int layer { get; set; }
    /// <summary>
    /// Any string is accepted and compared; Unity rejects tags that are not defined in the
    /// project's tag list.
    /// </summary>
    public string tag { get; set; } = "Untagged";
    public bool CompareTag(string tag) => this.tag == tag;
    public bool activeSelf => m_ActiveSelf;

    public bool activeInHierarchy
    {
        get
        {
            if (!m_ActiveSelf || !alive)
                return false;
            Transform parent = transform.m_Parent;
            return parent == null || parent.m_GameObject.activeInHierarchy;
        }
    }

    public void SetActive(bool value)
    {
        if (m_ActiveSelf == value || !alive)
            return;
        bool wasActive = activeInHierarchy;
        m_ActiveSelf = value;
        if (wasActive != activeInHierarchy)
            Host.Refresh(this, true);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
        {
            Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added.");
            return null;
        }
        if (typeof(Transform).IsAssignableFrom(componentType))
        {
            if (componentType.IsInstanceOfType(transform))
                return transform;
            var replacement = (Transform)Activator.CreateInstance(componentType, true);
            transform.MoveTo(replacement);
            return replacement;
        }
        var component = (Component)Activator.CreateInstance(componentType, true);
        Attach(component);
        Host.Refresh(component);
        return component;
    }

    internal void Attach(Component component)
    {
        component.m_GameObject = this;
        m_Components.Add(component);
    }

    public Component GetComponent(Type type) => m_Components.Find(component => component.alive && type.IsInstanceOfType(component));
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public T[] GetComponents<T>() => m_Components.Where(component => component.alive).OfType<T>().ToArray();

    public Component GetComponentInChildren(Type type, bool includeInactive)
    {
        if (!includeInactive && !activeInHierarchy)
            return null;
        Component own = GetComponent(type);
        if (own != null)
            return own;
        foreach (Transform child in transform.m_Children)
        {
            Component found = child.m_GameObject.GetComponentInChildren(type, includeInactive);
            if (found != null)
                return found;
        }
        return null;
    }

    public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var result = new List<T>();
        CollectInChildren(result, includeInactive);
        return result.ToArray();
    }

    private void CollectInChildren<T>(List<T> result, bool includeInactive)
    {
        if (!includeInactive && !activeInHierarchy)
            return;
        result.AddRange(GetComponents<T>());
        foreach (Transform child in transform.m_Children)
            child.m_GameObject.CollectInChildren(result, includeInactive);
    }

    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; t != null; t = t.m_Parent)
        {
            Component found = t.m_GameObject.activeInHierarchy ? t.m_GameObject.GetComponent(typeof(T)) : null;
            if (found != null)
                return (T)(object)found;
        }
        return default;
    }

    /// <summary>
    /// Nothing is reported when no component has the method; Unity's default RequireReceiver option
    /// logs an error.
    /// </summary>
    public void SendMessage(string methodName, object value) => Host.SendMessage(this, methodName, value, true);
}
