// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt (a plain int here, no obfuscation).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public struct ObscuredInt : IEquatable<ObscuredInt>
{
    [SerializeField] private int hiddenValue;

    private ObscuredInt(int value)
    {
        hiddenValue = value;
    }

    public static implicit operator ObscuredInt(int value)
    {
        return new ObscuredInt(value);
    }

    public static implicit operator int(ObscuredInt value)
    {
        return value.hiddenValue;
    }

    public bool Equals(ObscuredInt other)
    {
        return hiddenValue == other.hiddenValue;
    }

    public override bool Equals(object obj)
    {
        return obj is ObscuredInt && Equals((ObscuredInt)obj);
    }

    public override int GetHashCode()
    {
        return hiddenValue.GetHashCode();
    }

    public override string ToString()
    {
        return hiddenValue.ToString();
    }
}
