// Stand-in for Unity's UnityEngine.AudioSource (plays are recorded, nothing is heard) and AudioClip (a name and a length, no samples).
using System.Collections.Generic;

namespace UnityEngine;

public class AudioSource : Behaviour
{
    public static List<string> played = new List<string>();

    [SerializeField] private AudioClip m_Clip;
    [SerializeField] private float m_Volume = 1f;

    public string lastPlayed { get; private set; }

    public AudioClip clip { get => m_Clip; set => m_Clip = value; }
    public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

    public void Play()
    {
        if (!CanPlay())
        {
            Debug.LogWarning("Can not play a disabled audio source");
            return;
        }
        if (m_Clip != null)
            Record(m_Clip);
    }

    /// <summary>
    /// The delay is ignored and playback starts at once; Unity starts playback after the given
    /// delay in seconds.
    /// </summary>
    public void PlayDelayed(float delay) => Play();

    public void PlayOneShot(AudioClip clip)
    {
        if (clip == null)
        {
            Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
            return;
        }
        if (!CanPlay())
            return;
        Record(clip);
    }

    public void Stop() { }

    private void Record(AudioClip playedClip)
    {
        lastPlayed = playedClip.name;
        played.Add(playedClip.name);
    }

    private bool CanPlay() => enabled && gameObject.activeInHierarchy;
}

public class AudioClip : Object
{
    [SerializeField] private float m_Length;

    private AudioClip() { }

    public static AudioClip Create(string name, float length) => new AudioClip { name = name, m_Length = length };

    public float length => m_Length;

    /// <summary>
    /// Always reports success without loading anything.
    /// </summary>
    public bool LoadAudioData() => true;
}
