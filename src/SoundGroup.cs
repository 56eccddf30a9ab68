/*
 * Named set of audio clips; an empty clips array makes both accessors throw.
 */
using UnityEngine;

[System.Serializable]
public class SoundGroup
{
    public string name;
    public AudioClip[] clips;

    public AudioClip GetDefaultAudioClip()
    {
        return clips[0];
    }

    public AudioClip GetRandomAudioClip()
    {
        return clips[Random.Range(0, clips.Length)];
    }
}
