// Stand-in for Unity's UnityEngine.Rect.
using System;
using Newtonsoft.Json;

namespace UnityEngine;

[Serializable]
[JsonObject(MemberSerialization.Fields)]
public struct Rect
{
    [SerializeField] private float m_XMin, m_YMin, m_Width, m_Height;

    public Rect(float x, float y, float width, float height)
    {
        m_XMin = x;
        m_YMin = y;
        m_Width = width;
        m_Height = height;
    }

    public float width => m_Width;
    public float height => m_Height;

    public Vector2 min
    {
        get => new Vector2(xMin, yMin);
        set { float oldXMax = xMax, oldYMax = yMax; m_XMin = value.x; m_Width = oldXMax - m_XMin; m_YMin = value.y; m_Height = oldYMax - m_YMin; }
    }

    public Vector2 max
    {
        get => new Vector2(xMax, yMax);
        set { m_Width = value.x - m_XMin; m_Height = value.y - m_YMin; }
    }

    /// <summary>
    /// Edges are ordered here, so a negative width or height still lets Contains match; Unity's
    /// xMin is x itself and xMax is x plus width.
    /// </summary>
    private float xMin => Math.Min(m_XMin, m_XMin + m_Width);
    private float yMin => Math.Min(m_YMin, m_YMin + m_Height);
    private float xMax => Math.Max(m_XMin, m_XMin + m_Width);
    private float yMax => Math.Max(m_YMin, m_YMin + m_Height);

    public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
}
