// Stand-in for Unity's UnityEngine.Texture (engine not available here).
namespace UnityEngine;

public class Texture : Object
{
    [SerializeField] private int m_Width;
    [SerializeField] private int m_Height;

    protected Texture()
    {
    }

    public virtual int width { get => m_Width; set => m_Width = value; }
    public virtual int height { get => m_Height; set => m_Height = value; }
}
