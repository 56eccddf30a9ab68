/*
 * Marker attribute with no members, for classes and fields.
 */
using System;

namespace Brinonex
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class BrinonexNonSerializedAttribute : Attribute
    {
    }
}
