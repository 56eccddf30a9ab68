// Stand-in for Unity's UnityEngine.UI.Image (engine not available here).
namespace UnityEngine.UI;

public class Image : MaskableGraphic
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled
    }

    [SerializeField] private Sprite m_Sprite;
    [SerializeField] private Type m_Type = Type.Simple;
    [SerializeField] private bool m_PreserveAspect;
    [SerializeField] private float m_FillAmount = 1.0f;

    public Sprite sprite
    {
        get { return m_Sprite; }
        set { m_Sprite = value; }
    }

    public Type type
    {
        get { return m_Type; }
        set { m_Type = value; }
    }

    public bool preserveAspect
    {
        get { return m_PreserveAspect; }
        set { m_PreserveAspect = value; }
    }

    public float fillAmount
    {
        get { return m_FillAmount; }
        set { m_FillAmount = Mathf.Clamp01(value); }
    }

    public void SetNativeSize()
    {
        if (m_Sprite == null)
            return;
        RectTransform rt = rectTransform;
        if (rt == null)
            return;
        rt.anchorMax = rt.anchorMin;
        rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
    }
}
