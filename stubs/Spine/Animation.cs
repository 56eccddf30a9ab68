// Stand-in for the Spine runtime's Spine.Animation (runtime not available here): a name and a duration, no timelines.
using System;

namespace Spine;

public class Animation
{
    public Animation(string name, float duration)
    {
        if (name == null)
            throw new ArgumentNullException("name", "name cannot be null.");
        Name = name;
        Duration = duration;
    }

    public string Name { get; private set; }
    public float Duration { get; set; }

    public override string ToString()
    {
        return Name;
    }
}
