// Stand-in for Unity's UnityEngine.QualitySettings.
namespace UnityEngine;

public sealed class QualitySettings : Object
{
    public static int vSyncCount { get; set; } = 1;
}
