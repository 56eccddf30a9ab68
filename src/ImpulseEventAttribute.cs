/*
 * Attribute carrying an optional text description, empty by default.
 */
using System;

public class ImpulseEventAttribute : Attribute
{
    public string description = string.Empty;

    public ImpulseEventAttribute(string description = "")
    {
        this.description = description;
    }
}
