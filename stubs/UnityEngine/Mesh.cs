// Stand-in for Unity's UnityEngine.Mesh (engine not available here).
namespace UnityEngine
{
    public class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector2[] m_UV = new Vector2[0];
        [SerializeField] private Color[] m_Colors = new Color[0];
        [SerializeField] private int[] m_Triangles = new int[0];
        [SerializeField] private Bounds m_Bounds;

        public Mesh()
        {
        }

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = CopyOrEmpty(value); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = CopyOrEmpty(value); }
        public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = CopyOrEmpty(value); }
        public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = CopyOrEmpty(value); }
        public int[] triangles
        {
            get => (int[])m_Triangles.Clone();
            set
            {
                m_Triangles = CopyOrEmpty(value);
                RecalculateBounds();
            }
        }

        public int vertexCount => m_Vertices.Length;
        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }
        public bool isReadable { get; private set; } = true;

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_UV = new Vector2[0];
            m_Colors = new Color[0];
            m_Triangles = new int[0];
            m_Bounds = new Bounds();
        }

        public void MarkDynamic()
        {
        }

        public void UploadMeshData(bool markNoLongerReadable)
        {
            if (markNoLongerReadable)
                isReadable = false;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds();
                return;
            }
            var result = new Bounds(m_Vertices[0], Vector3.zero);
            for (int i = 1; i < m_Vertices.Length; i++)
                result.Encapsulate(m_Vertices[i]);
            m_Bounds = result;
        }

        internal Mesh Copy(string copyName)
        {
            return new Mesh
            {
                name = copyName,
                m_Vertices = (Vector3[])m_Vertices.Clone(),
                m_Normals = (Vector3[])m_Normals.Clone(),
                m_UV = (Vector2[])m_UV.Clone(),
                m_Colors = (Color[])m_Colors.Clone(),
                m_Triangles = (int[])m_Triangles.Clone(),
                m_Bounds = m_Bounds,
            };
        }

        private static T[] CopyOrEmpty<T>(T[] source) => source != null ? (T[])source.Clone() : new T[0];
    }
}
