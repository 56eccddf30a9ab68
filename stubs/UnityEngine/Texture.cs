// Stand-in for Unity's UnityEngine.Texture, Texture2D and RenderTexture.
namespace UnityEngine;

public class Texture : Object
{
    [SerializeField] private int m_Width;
    [SerializeField] private int m_Height;

    protected Texture() { }

    public int width { get => m_Width; protected set => m_Width = value; }
    public int height { get => m_Height; protected set => m_Height = value; }
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}

public class RenderTexture : Texture
{
    /// <summary>
    /// Depth is ignored, and Create always returns true without creating anything, unlike Unity.
    /// </summary>
    public RenderTexture(int width, int height, int depth)
    {
        this.width = width;
        this.height = height;
    }

    public bool Create() => true;
}
