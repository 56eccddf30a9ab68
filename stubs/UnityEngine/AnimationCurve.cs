// Stand-in for Unity's UnityEngine.AnimationCurve, Keyframe and WrapMode.
using System;
using System.Linq;

namespace UnityEngine;

[Serializable]
public class AnimationCurve
{
    [SerializeField] private Keyframe[] m_Keys;
    [SerializeField] private WrapMode m_PreWrapMode = WrapMode.ClampForever;
    [SerializeField] private WrapMode m_PostWrapMode = WrapMode.ClampForever;

    public AnimationCurve() => m_Keys = new Keyframe[0];

    public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

    public Keyframe[] keys
    {
        get => (Keyframe[])m_Keys.Clone();
        set => m_Keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray();
    }

    public WrapMode preWrapMode { get => m_PreWrapMode; set => m_PreWrapMode = value; }
    public WrapMode postWrapMode { get => m_PostWrapMode; set => m_PostWrapMode = value; }

    /// <summary>
    /// Before the first key and after the last, this always returns that key's value and ignores
    /// preWrapMode and postWrapMode, which Unity's curve applies.
    /// </summary>
    public float Evaluate(float time)
    {
        if (m_Keys.Length == 0)
            return 0f;
        Keyframe first = m_Keys[0], last = m_Keys[m_Keys.Length - 1];
        if (m_Keys.Length == 1)
            return first.value;
        if (time <= first.time)
            return first.value;
        if (time >= last.time)
            return last.value;
        int i = 0;
        while (i < m_Keys.Length - 2 && time >= m_Keys[i + 1].time)
            i++;
        return Hermite(m_Keys[i], m_Keys[i + 1], time);
    }

    private static float Hermite(Keyframe k0, Keyframe k1, float time)
    {
        float dt = k1.time - k0.time;
        if (dt <= 0f || float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            return k0.value;
        float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
        float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
        return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * m1;
    }

    public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
    {
        if (timeStart == timeEnd)
            return new AnimationCurve(new Keyframe(timeStart, valueStart));
        return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
    }
}

[Serializable]
public struct Keyframe
{
    [SerializeField] private float m_Time, m_Value, m_InTangent, m_OutTangent;
    [SerializeField] private int m_TangentMode;

    public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

    public Keyframe(float time, float value, float inTangent, float outTangent)
    {
        m_Time = time;
        m_Value = value;
        m_InTangent = inTangent;
        m_OutTangent = outTangent;
        m_TangentMode = 0;
    }

    public float time { get => m_Time; set => m_Time = value; }
    public float value { get => m_Value; set => m_Value = value; }
    public float inTangent { get => m_InTangent; set => m_InTangent = value; }
    public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
    public int tangentMode { get => m_TangentMode; set => m_TangentMode = value; }
}

public enum WrapMode
{
    Once = 1,
    Default = 0,
    ClampForever = 8,
    Clamp = 1,
}
