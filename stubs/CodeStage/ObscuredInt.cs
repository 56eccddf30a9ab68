// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt (a plain int here, no obfuscation).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public struct ObscuredInt
{
    [SerializeField] private int hiddenValue;

    public static implicit operator ObscuredInt(int value) => new ObscuredInt { hiddenValue = value };
    public static implicit operator int(ObscuredInt value) => value.hiddenValue;
}
