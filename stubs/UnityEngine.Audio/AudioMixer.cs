// Stand-in for Unity's UnityEngine.Audio.AudioMixer: keeps the values set on it (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.Audio;

public class AudioMixer : Object
{
    private readonly Dictionary<string, float> values = new Dictionary<string, float>();

    public bool SetFloat(string name, float value)
    {
        values[name] = value;
        return true;
    }

    public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);

    public bool ClearFloat(string name) => values.Remove(name);
}
