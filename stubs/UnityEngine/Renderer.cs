// Stand-in for Unity's UnityEngine.Renderer (engine not available here).
namespace UnityEngine;

public class Renderer : Component
{
    [SerializeField] private bool m_Enabled = true;
    [SerializeField] private string m_SortingLayerName = "Default";
    [SerializeField] private int m_SortingOrder;
    [SerializeField] private Material m_Material;
    private bool ownsMaterial;

    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
    public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    public bool isVisible => m_Enabled && gameObject.activeInHierarchy;

    public Material sharedMaterial
    {
        get => m_Material;
        set
        {
            m_Material = value;
            ownsMaterial = false;
        }
    }

    public Material material
    {
        get
        {
            if (m_Material != null && !ownsMaterial)
            {
                m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                ownsMaterial = true;
            }
            return m_Material;
        }
        set
        {
            m_Material = value;
            ownsMaterial = true;
        }
    }

    public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
}
