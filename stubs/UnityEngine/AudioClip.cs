// Stand-in for Unity's UnityEngine.AudioClip: a name and a length, no samples (engine not available here).
namespace UnityEngine;

public class AudioClip : Object
{
    [SerializeField] private float m_Length;

    private AudioClip()
    {
    }

    public static AudioClip Create(string name, float length)
    {
        return new AudioClip { name = name, m_Length = length };
    }

    public float length => m_Length;

    public bool LoadAudioData() => true;

    public bool UnloadAudioData() => true;
}
