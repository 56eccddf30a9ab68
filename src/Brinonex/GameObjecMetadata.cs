/*
 * Data classes that form the serialized tree: a GameObjectMetadata holds a prefab ID, components,
 * properties and child GameObjectMetadata, each component holds its member list, and Referable
 * supplies the scene ID both share. Parameterless constructors let JSON deserialization create
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brinonex
{
    [Serializable]
    public class MemberMetadata
    {
        public string name = string.Empty;
        public MemberValueType valueType = MemberValueType.Primitive;
        public MemberType memberType;
        public string assemblyQualifiedName = string.Empty;
        /// <summary>
        /// Holds a primitive or enum value, an int instance ID for scene references, or a
        /// List&lt;MemberMetadata&gt; for classes, lists and arrays.
        /// </summary>
        public object value;

        public MemberMetadata() { }
        public MemberMetadata(string name, object value, string assemblyQualifiedName, MemberType memberType, MemberValueType valueType)
        {
            this.name = name;
            this.value = value;
            this.assemblyQualifiedName = assemblyQualifiedName;
            this.memberType = memberType;
            this.valueType = valueType;
        }
    }
    [Serializable]
    public class Referable
    {
        /// <summary>
        /// Instance ID captured at serialization, used as the key in the references map when
        /// rebuilding.
        /// </summary>
        public int sceneID;

        public Referable() { }
        public Referable(int ID)
        {
            sceneID = ID;
        }
    }
    [Serializable]
    public class ComponentMetadata : Referable
    {
        public string assemblyQualifiedName = string.Empty;
        public List<MemberMetadata> members = new List<MemberMetadata>();

        public ComponentMetadata() { }
        public ComponentMetadata(int id, string assemblyQualifiedName, List<MemberMetadata> members) : base(id)
        {
            this.assemblyQualifiedName = assemblyQualifiedName;
            this.members = members;
        }
    }

    [Serializable]
    public class GameObjectMetadata : Referable
    {
        /// <summary>
        /// -1 means no prefab; the serializer tests prefabID &gt;= 0.
        /// </summary>
        public long prefabID = -1;
        public List<ComponentMetadata> components = new List<ComponentMetadata>();
        public List<MemberMetadata> properties = new List<MemberMetadata>();
        public List<GameObjectMetadata> children = new List<GameObjectMetadata>();

        public GameObjectMetadata() { }
        public GameObjectMetadata(int id, long prefabID, List<ComponentMetadata> components, List<MemberMetadata> properties, List<GameObjectMetadata> children) : base(id)
        {
            this.prefabID = prefabID;
            this.components = components;
            this.properties = properties;
            this.children = children;
        }

        /// <summary>
        /// Returns the first property with a matching name cast to T, or default(T) when none
        /// matches; the cast throws InvalidCastException if the stored value is not a T.
        /// </summary>
        public T GetPropertyValue<T>(string propertyName)
        {
            MemberMetadata metadata = properties.Find(x => x.name == propertyName);

            if(metadata != null)
            {
                return (T)metadata.value;
            }

            return default(T);
        }
    }
}
