// Stand-in for Unity's UnityEngine.RectOffset.
using System;

namespace UnityEngine;

[Serializable]
public class RectOffset
{
    [SerializeField] private int m_Left, m_Right, m_Top, m_Bottom;

    public int left { get => m_Left; set => m_Left = value; }
    public int right { get => m_Right; set => m_Right = value; }
    public int top { get => m_Top; set => m_Top = value; }
    public int bottom { get => m_Bottom; set => m_Bottom = value; }
}
