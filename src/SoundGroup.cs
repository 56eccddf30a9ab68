using UnityEngine;

[System.Serializable]
public class SoundGroup
{
    public string name;
    public AudioClip[] clips;

    public AudioClip GetDefaultAudioClip()
    {
        return clips.Length > 0 ? clips[0] : null;
    }

    public AudioClip GetRandomAudioClip()
    {
        return clips.Length > 0 ? clips[Random.Range(0, clips.Length)] : null;
    }
}
