// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt (a plain int here, no obfuscation).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public struct ObscuredInt : IEquatable<ObscuredInt>
{
    [SerializeField] private int hiddenValue;

    public static implicit operator ObscuredInt(int value) => new ObscuredInt { hiddenValue = value };
    public static implicit operator int(ObscuredInt value) => value.hiddenValue;

    public bool Equals(ObscuredInt other) => hiddenValue == other.hiddenValue;
    public override bool Equals(object obj) => obj is ObscuredInt other && Equals(other);
    public override int GetHashCode() => hiddenValue.GetHashCode();
    public override string ToString() => hiddenValue.ToString();
}
