/*
 * Singleton that plays sound effects and music by name through two audio sources, and switches
 * each channel on or off with an audio mixer parameter. On Awake, the singleton instance builds a
 * clip cache from the loose clips and the effect groups, builds a group cache from both effect and
 * music groups, and applies the saved enabled states. The static play methods look names up in
 * those caches and do nothing when a name is unknown. The toggles flip the saved state and set the
 * mixer parameter to match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Random = UnityEngine.Random;

public class Sound : Singleton<Sound>
{
    #region Inspector fields.
    
    /// <summary>
    /// Mixer value applied when effects are enabled; the music counterpart is defaultMusicVolume.
    /// </summary>
    public float defaultSFXVolume;

    [Header("Sound Groups")]
    public SoundGroup[] musicGroups;
    public SoundGroup[] groups;
    public AudioClip[] clips;
    
    [Header("References")]
    public AudioMixer mixer;
    public AudioMixerGroup master;
    public AudioMixerGroup sfx;
    public AudioMixerGroup music;
    
    public AudioSource musicSource;
    public AudioSource sfxSource;
    
    [Header("Options")]
    public float defaultMusicVolume = -15f;
    public string masterVolumeKey = "VolumeMaster";
    public string musicVolumeKey = "VolumeMusic";
    public string sfxVolumeKey = "VolumeSFX";

    #endregion

    #region Private fields.

    /// <summary>
    /// Keyed by clip name; the first clip seen with a given name wins.
    /// </summary>
    private Dictionary<string, AudioClip> clipCache = new Dictionary<string, AudioClip>();
    private Dictionary<string, SoundGroup> groupCache = new Dictionary<string, SoundGroup>();
    
    #endregion

    #region Private methods.

    private void InitializeGroupsCache()
    {
        foreach (var group in groups)
        {
            // Dictionary.Add throws on a repeated key, so group names must be unique across both
            // arrays.
            groupCache.Add(group.name, group);
        }

        foreach (var group in musicGroups)
        {
            groupCache.Add(group.name, group);
        }
    }

    private void InitiaizeClipsCache()
    {
        foreach (var clip in clips)
        {
            if (!clipCache.ContainsKey(clip.name))
            {
                clipCache.Add(clip.name, clip);
            }
        }
        
        // Clips inside music groups are not added, so PlaySFX cannot find them by name.
        foreach (var group in groups)
        {
            foreach (var clip in group.clips)
            {
                if (!clipCache.ContainsKey(clip.name))
                {
                    clipCache.Add(clip.name, clip);
                }
            }
        }
    }

    private void InitializeSoundsEnabledStates()
    {
        bool sfxEnabled = PlayerData.GetSFXState();
        bool musicEnabled = PlayerData.GetMusicState();

        if (sfxEnabled)
        {
            EnableSFX();
        }
        else
        {
            DisableSFX();
        }

        if (musicEnabled)
        {
            EnableMusic();
        }
        else
        {
            DisableMusic();
        }
    }

    #endregion

    #region Static methods.

    public static void PlaySFX(string ID)
    {
        AudioClip clip = null;

        if (self.clipCache.TryGetValue(ID, out clip))
        {
            self.sfxSource.PlayOneShot(clip);
        }
    }

    public static void PlaySFXDefaultFromGroup(string groupID)
    {
        SoundGroup group = null;

        if (self.groupCache.TryGetValue(groupID, out group))
        {
            self.sfxSource.PlayOneShot(group.GetDefaultAudioClip());
        }
    }

    public static float PlaySFXRandomFromGroup(string groupID)
    {
        SoundGroup group = null;

        // Unlike the other play methods, this one checks that the singleton exists and returns 0
        // when it does not.
        if (self && self.groupCache != null && self.groupCache.TryGetValue(groupID, out group))
        {
            AudioClip clip = group.GetRandomAudioClip();
            self.sfxSource.PlayOneShot(clip);
            // Returns the clip length so that callers can wait for the effect to finish.
            return clip.length;
        }

        return 0f;
    }

    public static void PlayRandomMusicFromGroup(string groupID, float volume = 1f)
    {
        SoundGroup group = null;

        if (self.groupCache.TryGetValue(groupID, out group))
        {
            self.musicSource.clip = group.GetRandomAudioClip();
            self.musicSource.volume = volume;
            self.musicSource.Play();
        }
    }

    public static void PlayMusicIndexedFromGroup(string groupID, int clipIndex, float volume = 1f)
    {
        SoundGroup group = null;

        // Negative indices are ignored and larger ones wrap: with 5 clips, index 7 plays clip 2.
        if (clipIndex < 0) return;
        
        if (self.groupCache.TryGetValue(groupID, out group))
        {
            self.musicSource.clip = group.clips[clipIndex % group.clips.Length];
            self.musicSource.volume = volume;
            self.musicSource.Play();
        }
    }

    public static void PlaySFXAllInGroup(string groupID)
    {
        SoundGroup group = null;

        if (self.groupCache.TryGetValue(groupID, out group))
        {
            foreach (var clip in group.clips)
            {
                self.sfxSource.PlayOneShot(clip);
            }
        }
    }

    public static void StopMusic()
    {
        self.musicSource.Stop();
    }

    public static void EnableMusic()
    {
        self.music.audioMixer.SetFloat(self.musicVolumeKey, self.defaultMusicVolume);
    }

    public static void DisableMusic()
    {
        // Disabling sets the parameter to the lowest float value instead of stopping the source,
        // so playback continues.
        self.music.audioMixer.SetFloat(self.musicVolumeKey, Single.MinValue);
    }

    public static void EnableSFX()
    {
        self.sfx.audioMixer.SetFloat(self.sfxVolumeKey, self.defaultSFXVolume);
    }

    public static void DisableSFX()
    {
        self.sfx.audioMixer.SetFloat(self.sfxVolumeKey, Single.MinValue);
    }

    #endregion

    #region Public methods.

    public static void ToggleMusicState()
    {
        bool enabled = PlayerData.GetMusicState();
        enabled = !enabled;

        PlayerData.SetMusicState(enabled);

        if (enabled)
        {
            EnableMusic();
        }
        else
        {
            DisableMusic();
        }
    }

    public static void ToggleSFXState()
    {
        bool enabled = PlayerData.GetSFXState();
        enabled = !enabled;

        PlayerData.SetSFXState(enabled);

        if (enabled)
        {
            EnableSFX();
        }
        else
        {
            DisableSFX();
        }
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();

        // Runs only when this object is the singleton instance after base.Awake, so any other
        // instance does not build caches.
        if (self == this)
        {
            InitiaizeClipsCache();
            InitializeGroupsCache();
            InitializeSoundsEnabledStates();
        }
    }
}
