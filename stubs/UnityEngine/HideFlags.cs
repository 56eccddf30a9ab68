// Stand-in for Unity's UnityEngine.HideFlags, the flags used here.
using System;

namespace UnityEngine;

[Flags]
public enum HideFlags
{
    None = 0,
    HideInHierarchy = 1,
}
