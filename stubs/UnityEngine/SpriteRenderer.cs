// Stand-in for Unity's UnityEngine.SpriteRenderer (engine not available here).
namespace UnityEngine;

public class SpriteRenderer : Renderer
{
    [SerializeField] private Sprite m_Sprite;
    [SerializeField] private Color m_Color = Color.white;
    [SerializeField] private bool m_FlipX;
    [SerializeField] private bool m_FlipY;
    [SerializeField] private SpriteDrawMode m_DrawMode = SpriteDrawMode.Simple;
    [SerializeField] private Vector2 m_Size = Vector2.one;
    [SerializeField] private SpriteMaskInteraction m_MaskInteraction = SpriteMaskInteraction.None;

    public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    public Color color { get => m_Color; set => m_Color = value; }
    public bool flipX { get => m_FlipX; set => m_FlipX = value; }
    public bool flipY { get => m_FlipY; set => m_FlipY = value; }
    public SpriteDrawMode drawMode { get => m_DrawMode; set => m_DrawMode = value; }
    public Vector2 size { get => m_Size; set => m_Size = value; }
    public SpriteMaskInteraction maskInteraction { get => m_MaskInteraction; set => m_MaskInteraction = value; }

    public override Bounds bounds
    {
        get
        {
            Vector2 local;
            if (m_DrawMode != SpriteDrawMode.Simple)
                local = m_Size;
            else if (m_Sprite != null)
                local = m_Sprite.bounds.size;
            else
                return new Bounds(transform.position, Vector3.zero);
            Vector3 scale = transform.lossyScale;
            return new Bounds(transform.position, new Vector3(local.x * System.Math.Abs(scale.x), local.y * System.Math.Abs(scale.y), 0f));
        }
    }
}
