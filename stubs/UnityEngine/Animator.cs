// Stand-in for Unity's UnityEngine.Animator: keeps the parameters set on it (engine not available here).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine;

public class Animator : Behaviour
{
    private readonly Dictionary<int, int> integers = new Dictionary<int, int>();
    private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
    private readonly Dictionary<int, float> floats = new Dictionary<int, float>();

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

    public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
    public void SetInteger(int id, int value) => integers[id] = value;
    public int GetInteger(string name) => GetInteger(StringToHash(name));
    public int GetInteger(int id) => integers.TryGetValue(id, out int value) ? value : 0;

    public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
    public void SetBool(int id, bool value) => bools[id] = value;
    public bool GetBool(string name) => GetBool(StringToHash(name));
    public bool GetBool(int id) => bools.TryGetValue(id, out bool value) && value;

    public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
    public void SetFloat(int id, float value) => floats[id] = value;
    public float GetFloat(string name) => GetFloat(StringToHash(name));
    public float GetFloat(int id) => floats.TryGetValue(id, out float value) ? value : 0f;

    public void SetTrigger(string name) => SetTrigger(StringToHash(name));
    public void SetTrigger(int id) => bools[id] = true;
    public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
    public void ResetTrigger(int id) => bools[id] = false;
}
