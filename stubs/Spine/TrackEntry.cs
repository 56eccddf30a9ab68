// Stand-in for the Spine runtime's Spine.TrackEntry (runtime not available here): one animation playing on a track.
namespace Spine;

public class TrackEntry
{
    internal TrackEntry(int trackIndex, Animation animation, bool loop)
    {
        TrackIndex = trackIndex;
        Animation = animation;
        Loop = loop;
        TimeScale = 1;
    }

    public int TrackIndex { get; private set; }
    public Animation Animation { get; private set; }
    public bool Loop { get; set; }
    public float TrackTime { get; set; }
    public float TimeScale { get; set; }

    public float AnimationEnd
    {
        get { return Animation.Duration; }
    }

    public bool IsComplete
    {
        get { return TrackTime >= AnimationEnd; }
    }

    public override string ToString()
    {
        return Animation == null ? "<none>" : Animation.Name;
    }
}
