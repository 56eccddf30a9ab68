// Stand-in for Unity's UnityEngine.AudioSource: plays are recorded, nothing is heard (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine;

public class AudioSource : Behaviour
{
    public static List<string> played = new List<string>();

    [SerializeField] private AudioClip m_Clip;
    [SerializeField] private float m_Volume = 1f;
    [SerializeField] private float m_Pitch = 1f;
    [SerializeField] private bool m_Loop;
    [SerializeField] private bool m_Mute;
    [SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;

    private bool playing;
    private bool paused;
    private float startTime;
    private float pauseTime;
    private float oneShotEndTime;

    public string lastPlayed { get; private set; }

    public AudioClip clip { get => m_Clip; set => m_Clip = value; }
    public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
    public float pitch { get => m_Pitch; set => m_Pitch = value; }
    public bool loop { get => m_Loop; set => m_Loop = value; }
    public bool mute { get => m_Mute; set => m_Mute = value; }
    public AudioMixerGroup outputAudioMixerGroup { get => m_OutputAudioMixerGroup; set => m_OutputAudioMixerGroup = value; }

    public bool isPlaying
    {
        get
        {
            if (!CanPlay())
                return false;
            float now = Time.time;
            if (now < oneShotEndTime)
                return true;
            if (!playing || paused || m_Clip == null)
                return false;
            return m_Loop || now < startTime + Duration(m_Clip);
        }
    }

    public void Play()
    {
        PlayAt(Time.time);
    }

    public void PlayDelayed(float delay)
    {
        PlayAt(Time.time + Math.Max(0f, delay));
    }

    public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

    public void PlayOneShot(AudioClip clip, float volumeScale)
    {
        if (clip == null)
        {
            Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
            return;
        }
        if (!CanPlay())
            return;
        Record(clip);
        oneShotEndTime = Math.Max(oneShotEndTime, Time.time + Duration(clip));
    }

    public void Stop()
    {
        playing = false;
        paused = false;
        oneShotEndTime = 0f;
    }

    public void Pause()
    {
        if (playing && !paused)
        {
            paused = true;
            pauseTime = Time.time;
        }
    }

    public void UnPause()
    {
        if (paused)
        {
            paused = false;
            startTime += Time.time - pauseTime;
        }
    }

    private void PlayAt(float time)
    {
        if (!CanPlay())
        {
            Debug.LogWarning("Can not play a disabled audio source");
            return;
        }
        paused = false;
        if (m_Clip == null)
        {
            playing = false;
            return;
        }
        playing = true;
        startTime = time;
        Record(m_Clip);
    }

    private void Record(AudioClip playedClip)
    {
        lastPlayed = playedClip.name;
        played.Add(playedClip.name);
    }

    private bool CanPlay() => enabled && gameObject.activeInHierarchy;

    private float Duration(AudioClip audioClip)
    {
        if (m_Pitch == 0f)
            return float.PositiveInfinity;
        return audioClip.length / Math.Abs(m_Pitch);
    }
}
