// Stand-in for Unity's UnityEngine.SpriteDrawMode (engine not available here).
namespace UnityEngine;

public enum SpriteDrawMode
{
    Simple = 0,
    Sliced = 1,
    Tiled = 2,
}
