// Stand-in for Unity's UnityEngine.RuntimePlatform, the platforms named here with Unity's values.
namespace UnityEngine;

public enum RuntimePlatform
{
    OSXPlayer = 1,
    IPhonePlayer = 8,
    LinuxPlayer = 13,
}
