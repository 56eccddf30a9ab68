// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, SpriteDrawMode and SpriteMaskInteraction.
namespace UnityEngine;

public class Renderer : Component
{
    [SerializeField] private bool m_Enabled = true;
    [SerializeField] private string m_SortingLayerName = "Default";
    [SerializeField] private int m_SortingOrder;

    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
    public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
}

public class SpriteRenderer : Renderer
{
    [SerializeField] private Sprite m_Sprite;
    [SerializeField] private Color m_Color = Color.white;
    [SerializeField] private bool m_FlipX;
    [SerializeField] private bool m_FlipY;
    [SerializeField] private SpriteDrawMode m_DrawMode = SpriteDrawMode.Simple;
    [SerializeField] private SpriteMaskInteraction m_MaskInteraction = SpriteMaskInteraction.None;

    public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    public Color color { get => m_Color; set => m_Color = value; }
    public bool flipX { get => m_FlipX; set => m_FlipX = value; }
    public bool flipY { get => m_FlipY; set => m_FlipY = value; }
    public SpriteDrawMode drawMode { get => m_DrawMode; set => m_DrawMode = value; }
    public SpriteMaskInteraction maskInteraction { get => m_MaskInteraction; set => m_MaskInteraction = value; }
}

public enum SpriteDrawMode
{
    Simple = 0,
    Sliced = 1,
    Tiled = 2,
}

public enum SpriteMaskInteraction
{
    None = 0,
    VisibleInsideMask = 1,
    VisibleOutsideMask = 2,
}
