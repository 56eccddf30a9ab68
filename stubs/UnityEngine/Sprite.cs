// Stand-in for Unity's UnityEngine.Sprite.
namespace UnityEngine;

public class Sprite : Object
{
    [SerializeField] private Rect m_Rect;

    private Sprite() { }

    public Rect rect => m_Rect;

    /// <summary>
    /// Texture and pivot are ignored, unlike Unity.
    /// </summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { m_Rect = rect };
}
