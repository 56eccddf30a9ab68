// Stand-in for the Spine runtime's Spine.AnimationState (runtime not available here): which animation plays on each track and for how long.
using System;
using System.Collections.Generic;

namespace Spine;

public class AnimationState
{
    private readonly List<TrackEntry> tracks = new List<TrackEntry>();

    public AnimationState(AnimationStateData data)
    {
        if (data == null)
            throw new ArgumentNullException("data", "data cannot be null.");
        Data = data;
        TimeScale = 1;
    }

    public AnimationStateData Data { get; private set; }
    public float TimeScale { get; set; }

    public void Update(float delta)
    {
        delta *= TimeScale;
        foreach (TrackEntry entry in tracks)
        {
            if (entry != null)
                entry.TrackTime += delta * entry.TimeScale;
        }
    }

    public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
    {
        Animation animation = Data.SkeletonData.FindAnimation(animationName);
        if (animation == null)
            throw new ArgumentException("Animation not found: " + animationName, "animationName");
        return SetAnimation(trackIndex, animation, loop);
    }

    public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
    {
        if (animation == null)
            throw new ArgumentNullException("animation", "animation cannot be null.");
        TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
        while (tracks.Count <= trackIndex)
            tracks.Add(null);
        tracks[trackIndex] = entry;
        return entry;
    }

    public TrackEntry GetCurrent(int trackIndex)
    {
        if (trackIndex < 0 || trackIndex >= tracks.Count)
            return null;
        return tracks[trackIndex];
    }

    public void ClearTrack(int trackIndex)
    {
        if (trackIndex >= 0 && trackIndex < tracks.Count)
            tracks[trackIndex] = null;
    }

    public void ClearTracks()
    {
        tracks.Clear();
    }
}
