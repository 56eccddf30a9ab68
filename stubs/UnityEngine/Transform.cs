// Stand-in for Unity's UnityEngine.Transform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Vector3 m_LocalPosition = Vector3.zero;
    internal Quaternion m_LocalRotation = Quaternion.identity;
    internal Vector3 m_LocalScale = Vector3.one;
    internal Transform m_Parent;
    internal readonly List<Transform> m_Children = new List<Transform>();

    internal Transform() { }

    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

    public Vector3 position
    {
        get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
        set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
        set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
    }

    /// <summary>
    /// Read-only here, whereas Unity's localEulerAngles can also be set.
    /// </summary>
    public Vector3 localEulerAngles => m_LocalRotation.eulerAngles;

    /// <summary>
    /// Multiplies local scales per axis and ignores parent rotation, so under a rotated parent it
    /// can differ from Unity, which derives lossy scale from the world matrix.
    /// </summary>
    public Vector3 lossyScale
    {
        get
        {
            Vector3 scale = m_LocalScale;
            for (Transform p = m_Parent; p != null; p = p.m_Parent)
                scale = Vector3.Scale(scale, p.m_LocalScale);
            return scale;
        }
    }

    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;
    public Transform parent { get => m_Parent; set => SetParent(value, true); }

    public Transform root
    {
        get
        {
            Transform t = this;
            while (t.m_Parent != null)
                t = t.m_Parent;
            return t;
        }
    }

    public int childCount => m_Children.Count;
    public Transform GetChild(int index) => m_Children[index];
    public void SetParent(Transform parent) => SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        if (parent == m_Parent)
            return;
        for (Transform p = parent; p != null; p = p.m_Parent)
        {
            if (p == this)
            {
                Debug.LogError("Cannot make '" + name + "' a child of itself or of one of its children.");
                return;
            }
        }
        bool wasActive = m_GameObject.activeInHierarchy;
        Vector3 worldPosition = position;
        Quaternion worldRotation = rotation;
        Vector3 worldScale = lossyScale;
        m_Parent?.m_Children.Remove(this);
        m_Parent = parent;
        parent?.m_Children.Add(this);
        if (worldPositionStays)
        {
            position = worldPosition;
            rotation = worldRotation;
            m_LocalScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
        }
        if (wasActive != m_GameObject.activeInHierarchy)
            Host.Refresh(m_GameObject, true);
    }

    public int GetSiblingIndex() => m_Parent == null ? Host.RootIndex(m_GameObject) : m_Parent.m_Children.IndexOf(this);

    /// <summary>
    /// Private here, and it does nothing for objects at the root, whereas Unity's public
    /// SetSiblingIndex also reorders root objects in the scene.
    /// </summary>
    private void SetSiblingIndex(int index)
    {
        if (m_Parent == null)
            return;
        List<Transform> siblings = m_Parent.m_Children;
        siblings.Remove(this);
        siblings.Insert(System.Math.Max(0, System.Math.Min(index, siblings.Count)), this);
    }

    public void SetAsFirstSibling() => SetSiblingIndex(0);
    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

    public Transform Find(string n)
    {
        Transform current = this;
        foreach (string part in n.Split('/'))
        {
            current = current.m_Children.Find(child => child.name == part);
            if (current == null)
                return null;
        }
        return current;
    }

    public void Rotate(float xAngle, float yAngle, float zAngle) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

    public Vector3 TransformPoint(Vector3 position)
    {
        Vector3 inParent = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
        return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
    }

    public Vector3 InverseTransformPoint(Vector3 position)
    {
        Vector3 inParent = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
        return Divide(Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition), m_LocalScale);
    }

    public IEnumerator GetEnumerator()
    {
        for (int i = 0; i < m_Children.Count; i++)
            yield return m_Children[i];
    }

    internal virtual void CopyValuesFrom(Transform source)
    {
        m_LocalPosition = source.m_LocalPosition;
        m_LocalRotation = source.m_LocalRotation;
        m_LocalScale = source.m_LocalScale;
    }

    internal void MoveTo(Transform replacement)
    {
        GameObject go = m_GameObject;
        replacement.m_GameObject = go;
        replacement.CopyValuesFrom(this);
        replacement.m_Parent = m_Parent;
        if (m_Parent != null)
            m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = replacement;
        foreach (Transform child in m_Children)
        {
            child.m_Parent = replacement;
            replacement.m_Children.Add(child);
        }
        m_Children.Clear();
        m_Parent = null;
        go.m_Components[0] = replacement;
        m_Destroyed = true;
    }

    private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
}
