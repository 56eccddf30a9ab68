/*
 * Turns member metadata read from JSON into typed values, recursing through nested members.
 * Primitives are converted to their named type, enums are rebuilt from their values, scene
 * references become ints, and classes, structs, lists and arrays get their members processed in
 * place. Any other value type is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Brinonex
{
    public partial class BrinonexSerializer
    {
        //********************************************************************
        //***********JSON METADATA PROCESSING*********************************
        //********************************************************************
        private static void ProcessMemberMetadata(MemberMetadata metadata)
        {
            switch (metadata.valueType)
            {
                case MemberValueType.Primitive:
                    // An empty type name leaves the primitive as it was read.
                    if (metadata.assemblyQualifiedName != string.Empty)
                    {
                        metadata.value = ConvertPrimitive(metadata.value, TypeResolver.FindType(metadata.assemblyQualifiedName));
                    }
                    break;
                case MemberValueType.Enum:
                    // Enum.ToObject needs an integral value and a resolvable enum type.
                    metadata.value = Enum.ToObject(TypeResolver.FindType(metadata.assemblyQualifiedName), metadata.value);
                    break;
                case MemberValueType.SceneReference:
                    metadata.value = Convert.ToInt32(metadata.value);
                    break;
                case MemberValueType.ClassOrStruct:
                case MemberValueType.List:
                case MemberValueType.Array:
                    // The members may already be a list, or may still be a raw JToken from JSON.
                    // Either way the processed list is stored back, so processing a second time
                    // finds a list.
                    List<MemberMetadata> members = metadata.value as List<MemberMetadata> ?? ((JToken)metadata.value).ToObject<List<MemberMetadata>>();

                    for (int i = 0; i < members.Count; i++)
                    {
                        ProcessMemberMetadata(members[i]);
                    }

                    metadata.value = members;
                    break;
            }
        }
        /// <summary>
        /// A JToken converts through Json.NET. Other IConvertible values use the invariant culture,
        /// so "1.5" parses the same in every locale. Anything else passes through unchanged.
        /// </summary>
        private static object ConvertPrimitive(object value, Type type)
        {
            if (value is JToken)
            {
                return ((JToken)value).ToObject(type);
            }
            if (value is IConvertible)
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }

            return value;
        }
    }
}
