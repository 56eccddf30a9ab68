// Stand-in for Unity's UnityEngine.TextAsset.
using System.Text;

namespace UnityEngine;

public class TextAsset : Object
{
    private readonly byte[] m_Bytes;

    internal TextAsset(string name, byte[] bytes)
    {
        this.name = name;
        m_Bytes = bytes;
    }

    public string text
    {
        get
        {
            int bom = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(m_Bytes, bom, m_Bytes.Length - bom);
        }
    }

    public override string ToString() => text;
}
