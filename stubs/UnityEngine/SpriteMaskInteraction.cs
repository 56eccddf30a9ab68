// Stand-in for Unity's UnityEngine.SpriteMaskInteraction (engine not available here).
namespace UnityEngine;

public enum SpriteMaskInteraction
{
    None = 0,
    VisibleInsideMask = 1,
    VisibleOutsideMask = 2,
}
