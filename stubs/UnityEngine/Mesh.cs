// Stand-in for Unity's UnityEngine.Mesh, MeshFilter and MeshRenderer.
namespace UnityEngine;

public class Mesh : Object
{
    [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
    [SerializeField] private Vector3[] m_Normals = new Vector3[0];
    [SerializeField] private Vector2[] m_UV = new Vector2[0];
    [SerializeField] private int[] m_Triangles = new int[0];

    public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = CopyOrEmpty(value); }
    public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = CopyOrEmpty(value); }
    public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = CopyOrEmpty(value); }
    public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = CopyOrEmpty(value); }

    public void MarkDynamic() { }
    /// <summary>
    /// The argument is ignored and nothing is uploaded, so the mesh stays readable afterwards,
    /// unlike Unity, where true makes its data unreadable.
    /// </summary>
    public void UploadMeshData(bool markNoLongerReadable) { }

    internal Mesh Copy(string copyName) => new Mesh { name = copyName, m_Vertices = vertices, m_Normals = normals, m_UV = uv, m_Triangles = triangles };

    private static T[] CopyOrEmpty<T>(T[] source) => source != null ? (T[])source.Clone() : new T[0];
}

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

public class MeshRenderer : Renderer
{
}
