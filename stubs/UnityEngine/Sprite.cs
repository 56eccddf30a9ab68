// Stand-in for Unity's UnityEngine.Sprite.
namespace UnityEngine;

public class Sprite : Object
{
    [SerializeField] private Rect m_Rect;

    private Sprite() { }

    public Rect rect => m_Rect;
}
