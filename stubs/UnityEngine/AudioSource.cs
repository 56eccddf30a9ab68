// Stand-in for Unity's UnityEngine.AudioSource (plays are recorded, nothing is heard) and AudioClip (a name and a length, no samples).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class AudioSource : Behaviour
{
    public static List<string> played = new List<string>();

    [SerializeField] private AudioClip m_Clip;
    [SerializeField] private float m_Volume = 1f;
    [SerializeField] private bool m_Loop;

    private bool playing;
    private float startTime;
    private float oneShotEndTime;

    public string lastPlayed { get; private set; }

    public AudioClip clip { get => m_Clip; set => m_Clip = value; }
    public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
    public bool loop { get => m_Loop; set => m_Loop = value; }

    public bool isPlaying
    {
        get
        {
            if (!CanPlay())
                return false;
            float now = Time.time;
            if (now < oneShotEndTime)
                return true;
            if (!playing || m_Clip == null)
                return false;
            return m_Loop || now < startTime + m_Clip.length;
        }
    }

    public void Play() => PlayAt(Time.time);
    public void PlayDelayed(float delay) => PlayAt(Time.time + Math.Max(0f, delay));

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
        oneShotEndTime = Math.Max(oneShotEndTime, Time.time + clip.length);
    }

    public void Stop()
    {
        playing = false;
        oneShotEndTime = 0f;
    }

    private void PlayAt(float time)
    {
        if (!CanPlay())
        {
            Debug.LogWarning("Can not play a disabled audio source");
            return;
        }
        playing = m_Clip != null;
        startTime = time;
        if (playing)
            Record(m_Clip);
    }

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

    public bool LoadAudioData() => true;
}
