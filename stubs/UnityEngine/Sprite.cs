// Stand-in for Unity's UnityEngine.Sprite (engine not available here).
namespace UnityEngine;

public class Sprite : Object
{
    [SerializeField] private Rect m_Rect;
    [SerializeField] private Vector2 m_Pivot;
    [SerializeField] private float m_PixelsPerUnit = 100f;

    private Sprite() { }

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit };

    public Rect rect => m_Rect;

    public Bounds bounds
    {
        get
        {
            Vector2 size = new Vector2(m_Rect.width, m_Rect.height) / m_PixelsPerUnit;
            return new Bounds(new Vector2((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y), size);
        }
    }
}
