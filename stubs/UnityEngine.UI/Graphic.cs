// Stand-in for Unity's UnityEngine.UI.Graphic (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public abstract class Graphic : UIBehaviour
{
    [SerializeField] private Color m_Color = Color.white;
    [SerializeField] private Material m_Material;
    [SerializeField] private bool m_RaycastTarget = true;

    public virtual Color color
    {
        get { return m_Color; }
        set { m_Color = value; }
    }

    public virtual Material material
    {
        get { return m_Material; }
        set { m_Material = value; }
    }

    public virtual bool raycastTarget
    {
        get { return m_RaycastTarget; }
        set { m_RaycastTarget = value; }
    }

    public RectTransform rectTransform
    {
        get { return GetComponent<RectTransform>(); }
    }

    public Canvas canvas
    {
        get { return GetComponentInParent<Canvas>(); }
    }

    public virtual void SetAllDirty()
    {
    }
}
