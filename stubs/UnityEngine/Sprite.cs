// Stand-in for Unity's UnityEngine.Sprite (engine not available here).
namespace UnityEngine
{
    public class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;
        [SerializeField] private float m_PixelsPerUnit = 100f;

        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = pivot,
                m_PixelsPerUnit = pixelsPerUnit,
            };
        }

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public float pixelsPerUnit => m_PixelsPerUnit;

        // Pivot in pixels from the rect's bottom-left corner; Create takes it normalized.
        public Vector2 pivot => new Vector2(m_Pivot.x * m_Rect.width, m_Pivot.y * m_Rect.height);

        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 center = new Vector2((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y);
                return new Bounds(center, size);
            }
        }
    }
}
