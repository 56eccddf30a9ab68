// Stand-in for Unity's UnityEngine.RenderTexture (engine not available here).
namespace UnityEngine;

public class RenderTexture : Texture
{
    [SerializeField] private int m_Depth;
    private bool created;

    public RenderTexture(int width, int height, int depth)
    {
        this.width = width;
        this.height = height;
        m_Depth = depth;
    }

    public int depth { get => m_Depth; set => m_Depth = value; }

    public bool Create()
    {
        created = true;
        return true;
    }

    public bool IsCreated() => created;

    public void Release()
    {
        created = false;
    }
}
