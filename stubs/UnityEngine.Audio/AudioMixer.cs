// Stand-in for Unity's UnityEngine.Audio.AudioMixer, which keeps the values set on it, and AudioMixerGroup.
using System.Collections.Generic;

namespace UnityEngine.Audio;

public class AudioMixer : Object
{
    private readonly Dictionary<string, float> values = new Dictionary<string, float>();

    /// <summary>
    /// Takes any name; Unity returns false for unexposed parameters.
    /// </summary>
    public bool SetFloat(string name, float value)
    {
        values[name] = value;
        return true;
    }

    public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
}

public class AudioMixerGroup : Object
{
    [SerializeField] private AudioMixer m_AudioMixer;

    public AudioMixerGroup(AudioMixer audioMixer) => m_AudioMixer = audioMixer;

    public AudioMixer audioMixer => m_AudioMixer;
}
