/*
 * Kinds of member a value comes from: field, property, list or array entry.
 */
namespace Brinonex
{
    public enum MemberType
    {
        Field,
        Property,
        ListEntry,
        ArrayEntry,
    }
}
