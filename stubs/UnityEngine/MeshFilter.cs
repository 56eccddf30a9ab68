// Stand-in for Unity's UnityEngine.MeshFilter (engine not available here).
namespace UnityEngine;

public class MeshFilter : Component
{
    [SerializeField] private Mesh m_Mesh;
    private bool ownsMesh;

    public Mesh sharedMesh
    {
        get => m_Mesh;
        set
        {
            m_Mesh = value;
            ownsMesh = false;
        }
    }

    public Mesh mesh
    {
        get
        {
            if (m_Mesh == null)
            {
                m_Mesh = new Mesh();
                ownsMesh = true;
            }
            else if (!ownsMesh)
            {
                m_Mesh = m_Mesh.Copy(m_Mesh.name + " Instance");
                ownsMesh = true;
            }
            return m_Mesh;
        }
        set
        {
            m_Mesh = value;
            ownsMesh = true;
        }
    }
}
