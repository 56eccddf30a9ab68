// Stand-in for Unity's UnityEngine.Animator; nothing reads the parameters set on it here.
using System.Text;

namespace UnityEngine;

public class Animator : Behaviour
{
    // CRC-32 of the UTF-8 name, as Unity computes it.
    public static int StringToHash(string name)
    {
        uint crc = 0xFFFFFFFFu;
        foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
        {
            crc ^= b;
            for (int i = 0; i < 8; i++)
                crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
        }
        return unchecked((int)~crc);
    }

    public void SetInteger(int id, int value) { }
}
