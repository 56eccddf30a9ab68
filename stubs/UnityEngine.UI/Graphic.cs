// Stand-in for Unity's UnityEngine.UI.Graphic, MaskableGraphic, Image, RawImage and Text.
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public abstract class Graphic : UIBehaviour
{
    [SerializeField] private Color m_Color = Color.white;
    [SerializeField] private Material m_Material;
    [SerializeField] private bool m_RaycastTarget = true;

    public virtual Color color { get => m_Color; set => m_Color = value; }
    /// <summary>
    /// Null when unset, whereas Unity returns the graphic's default material.
    /// </summary>
    public virtual Material material { get => m_Material; set => m_Material = value; }
    public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
    public RectTransform rectTransform => GetComponent<RectTransform>();
}

public abstract class MaskableGraphic : Graphic
{
}

public class Image : MaskableGraphic
{
    [SerializeField] private Sprite m_Sprite;

    public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

    public void SetNativeSize()
    {
        RectTransform rt = rectTransform;
        if (m_Sprite == null || rt == null)
            return;
        rt.anchorMax = rt.anchorMin;
        // Unlike Unity, the sprite size is not divided by its pixels per unit.
        rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
    }
}

public class RawImage : MaskableGraphic
{
    [SerializeField] private Texture m_Texture;

    public Texture texture { get => m_Texture; set => m_Texture = value; }
}

public class Text : MaskableGraphic
{
    [SerializeField] private string m_Text = string.Empty;

    public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
}
