/*
 * Categories a member value falls into, chosen by TypeResolver.GetMemberValueType.
 */
namespace Brinonex
{
    public enum MemberValueType
    {
        Primitive,
        ClassOrStruct,
        SceneReference,
        Enum,
        List,
        Array,
    }
}
