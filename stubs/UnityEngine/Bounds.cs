// Stand-in for Unity's UnityEngine.Bounds.
using System;
using Newtonsoft.Json;

namespace UnityEngine;

[Serializable]
[JsonObject(MemberSerialization.Fields)]
public struct Bounds
{
    [SerializeField] private Vector3 m_Center;
    [SerializeField] private Vector3 m_Extents;

    public Bounds(Vector3 center, Vector3 size)
    {
        m_Center = center;
        m_Extents = size * 0.5f;
    }

    public Vector3 center => m_Center;
    public Vector3 size => m_Extents * 2f;
    public Vector3 min => m_Center - m_Extents;
    public Vector3 max => m_Center + m_Extents;

    public void SetMinMax(Vector3 min, Vector3 max)
    {
        m_Extents = (max - min) * 0.5f;
        m_Center = min + m_Extents;
    }

    public void Encapsulate(Bounds bounds)
    {
        Encapsulate(bounds.center - bounds.m_Extents);
        Encapsulate(bounds.center + bounds.m_Extents);
    }

    private void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

    public override string ToString() => "Center: " + m_Center + ", Extents: " + m_Extents;
}
