// Stand-in for the Spine runtime's Spine.Skin (runtime not available here): a named skin without attachments.
using System;

namespace Spine;

public class Skin
{
    public Skin(string name)
    {
        if (name == null)
            throw new ArgumentNullException("name", "name cannot be null.");
        Name = name;
    }

    public string Name { get; private set; }

    public override string ToString()
    {
        return Name;
    }
}
