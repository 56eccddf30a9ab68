// Stand-in for Unity's UnityEngine.Audio.AudioMixerGroup (engine not available here).
namespace UnityEngine.Audio;

public class AudioMixerGroup : Object
{
    [SerializeField] private AudioMixer m_AudioMixer;

    public AudioMixerGroup()
    {
    }

    public AudioMixerGroup(AudioMixer audioMixer)
    {
        m_AudioMixer = audioMixer;
    }

    public AudioMixer audioMixer => m_AudioMixer;
}
