// Stand-in for the Spine runtime's Spine.Animation (a name and a duration, no timelines), Skin (a name, no attachments) and TrackEntry (one animation playing on a track).
using System;

namespace Spine;

public class Animation
{
    public Animation(string name, float duration)
    {
        Name = name ?? throw new ArgumentNullException("name", "name cannot be null.");
        Duration = duration;
    }

    public string Name { get; private set; }
    public float Duration { get; set; }

    public override string ToString() => Name;
}

public class Skin
{
    public Skin(string name) => Name = name ?? throw new ArgumentNullException("name", "name cannot be null.");

    public string Name { get; private set; }

    public override string ToString() => Name;
}

public class TrackEntry
{
    internal TrackEntry(Animation animation, bool loop)
    {
        Animation = animation;
        Loop = loop;
    }

    public Animation Animation { get; private set; }
    public bool Loop { get; set; }
    public float TrackTime { get; set; }

    public override string ToString() => Animation == null ? "<none>" : Animation.Name;
}
