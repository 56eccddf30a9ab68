/*
 * Converts a GameObject hierarchy into a tree of GameObjectMetadata and rebuilds live objects from
 * such a tree, optionally through Newtonsoft JSON. Serialization walks the hierarchy and turns
 * each value into a MemberMetadata with a serializer picked from a static table keyed by
 * MemberValueType, and rebuilding uses a matching table of deserializers. Rebuilding runs in two
 * ordered phases: every GameObject and component is first created and registered by its stored
 * scene ID in a references map, and only then are members assigned, so a scene reference can
 * resolve to any object in the new tree. The slow pass processes metadata right after parsing JSON
 * and skips that step when creating objects.
 */
using System.Reflection;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;

namespace Brinonex
{
    public partial class BrinonexSerializer
    {
        //*********Delegates*********
        private delegate object MemberMetadataDeserializer(MemberMetadata metadata, Dictionary<int, UnityEngine.Object> references);
        /// <summary>
        /// Builds the MemberMetadata for one named value; memberType records whether it came from a
        /// field, a property, or a list or array entry.
        /// </summary>
        private delegate MemberMetadata MemberMetadataSerializer(string name, object value, MemberType memberType);

        //*********MISC*********
        private static object processMetadataLock = new object();
        /// <summary>
        /// Enum values are restored with the primitive deserializer, which returns the stored value
        /// unchanged. A MemberValueType missing from this table gets no deserializer, and the field
        /// and property paths then skip that member.
        /// </summary>
        private static Dictionary<MemberValueType, MemberMetadataDeserializer> memberMetadataDeserializers = new Dictionary<MemberValueType, MemberMetadataDeserializer>
        {
            {MemberValueType.Primitive, PrimitiveDataDeserializer },
            {MemberValueType.ClassOrStruct, ClassOrStructDeserializer },
            {MemberValueType.SceneReference, SceneReferenceDeserializer },
            {MemberValueType.Enum, PrimitiveDataDeserializer },
            {MemberValueType.List, ListDeserializer },
            {MemberValueType.Array, ArrayDeserializer },
        };
        public static int recrationCount = 0;
        /// <summary>
        /// Serializer per MemberValueType, chosen through FindSerializer from
        /// TypeResolver.GetMemberValueType of a value's type; the ClassOrStruct, List and Array
        /// serializers come back to this table for their own members and entries.
        /// </summary>
        private static Dictionary<MemberValueType, MemberMetadataSerializer> memberMetadataSerializers = new Dictionary<MemberValueType, MemberMetadataSerializer>
        {
            {MemberValueType.Enum, MemberMetadataFromEnum },
            {MemberValueType.List, MemberMetadataFromList },
            {MemberValueType.Array, MemberMetadataFromArray },
            {MemberValueType.Primitive, MemberMetadataFromPrimitive },
            {MemberValueType.ClassOrStruct, MemberMetadataFromClassOrStruct },
            {MemberValueType.SceneReference, MemberMetadataFromSceneReference },
        };

        //******************
        //*****FAST PASS*****
        //******************

        //SERIALIZATION
        public static GameObjectMetadata SerializeGameObject(GameObject target)
        {
            // Fast pass: includeChildren is true, so the root's direct children are always
            // captured, while deeper levels depend on TypeResolver.ShouldSerializeChildren.
            return GameObjectMetadataFromGameObjectInstance(target, true);
        }
        public static string SerializeGameObjectToJson(GameObject target)
        {
            GameObjectMetadata metadata = GameObjectMetadataFromGameObjectInstance(target, true);

            return JsonConvert.SerializeObject(metadata, Formatting.Indented);
        }

        //~~~DESERIALIZATION~~
        public static GameObject DeserializeGameObjectMetadata(GameObjectMetadata data)
        {
            // Default path: the metadata is processed, then the hierarchy is rebuilt and its
            // members filled.
            return Deserialize(data);
        }
        public static GameObject DeserializeGameObjectMetadataJson(string json)
        {
            GameObjectMetadata data = JsonConvert.DeserializeObject<GameObjectMetadata>(json);

            // Metadata read from JSON is processed inside Deserialize before any objects are
            // created.
            return Deserialize(data);
        }

        //*******************
        //***SLOW PASS*******
        //*******************

        //~~~~DESERIALIZATION
        public static GameObject DeserializeProcessedMetadata(GameObjectMetadata data)
        {
            // Skips processing, so the data is expected to have gone through
            // JsonToGameObjectProcessedMetadata already; raw metadata passed here reaches the
            // member phase unprocessed.
            return Deserialize(data, false);
        }
        //~~~~~SERIALIZATION
        public static GameObjectMetadata JsonToGameObjectProcessedMetadata(string json)
        {
            GameObjectMetadata data;

            // Only parsing is serialized by the lock; two threads can still run
            // ProcessGameObjectMetadata at the same time on their separate results.
            lock (processMetadataLock)
            {
                data = JsonConvert.DeserializeObject<GameObjectMetadata>(json);
            }

            // Processing here is what lets DeserializeProcessedMetadata skip it later, splitting
            // the work into a parse step and a creation step.
            ProcessGameObjectMetadata(data);

            return data;
        }
        //********************************************************************
        //***********DESERIALIZERS********************************************
        //********************************************************************
        private static object PrimitiveDataDeserializer(MemberMetadata metadata, Dictionary<int, UnityEngine.Object> references)
        {
            // Primitives and enums come back exactly as stored, with no conversion in this method.
            return metadata.value;
        }
        private static object SceneReferenceDeserializer(MemberMetadata metadata, Dictionary<int, UnityEngine.Object> references)
        {
            UnityEngine.Object reference = null;

            // The stored value is the instance ID recorded at serialization, which is also the key
            // each recreated object was registered under. A miss, such as -1 for a null reference
            // or an object outside the serialized hierarchy, leaves the result null.
            references.TryGetValue((int)metadata.value, out reference);

            return reference;
        }
        //=~=~=~=~=~=~=~=~=~=~METADATA&MEMBER&COM
        private static object ClassOrStructDeserializer(MemberMetadata metadata, Dictionary<int, UnityEngine.Object> references)
        {
            // For ClassOrStruct metadata the value is the list of member entries built by
            // MemberMetadataFromClassOrStruct.
            List<MemberMetadata> members = metadata.value as List<MemberMetadata>;
            Type type = TypeResolver.FindType(metadata.assemblyQualifiedName);

            if (type != null)
            {
                // Needs a parameterless constructor (structs always have one); members that were
                // not stored keep whatever this constructor gives them.
                object target = Activator.CreateInstance(type);

                for (int i = 0; i < members.Count; i++)
                {
                    // ListEntry and ArrayEntry kinds fall through both branches and are ignored
                    // here.
                    if (members[i].memberType == MemberType.Field)
                    {
                        DeserializeField(target, members[i], references);
                    }
                    else if (members[i].memberType == MemberType.Property)
                    {
                        DeserializeProperty(target, members[i], references);
                    }
                }

                return target;
            }
            else
            {
                // An unresolvable type name yields null, which the caller then assigns to the
                // field or property.
                return null;
            }
        }
        private static object ListDeserializer(MemberMetadata metadata, Dictionary<int, UnityEngine.Object> references)
        {
            Type listType = TypeResolver.FindType(metadata.assemblyQualifiedName);

            if(listType != null)
            {
                List<MemberMetadata> entries = metadata.value as List<MemberMetadata>;
                // The first generic argument is taken as the element type, as for List<T>.
                Type listEntryType = listType.GetGenericArguments()[0];
                IList list = Activator.CreateInstance(listType) as IList;
                // One deserializer is picked from the declared element type for all entries,
                // whereas serialization chose a serializer per entry from its runtime type. With
                // no deserializer the list comes back empty.
                MemberMetadataDeserializer deserializer = FindDeserializer(TypeResolver.GetMemberValueType(listEntryType));

                if (deserializer != null)
                {

                    for (int i = 0; i < entries.Count; i++)
                    {
                        list.Add(deserializer(entries[i], references));
                    }
                }

                return list;
            }
            else
            {
                return null;
            }
        }
        private static object ArrayDeserializer(MemberMetadata metadata, Dictionary<int, UnityEngine.Object> references)
        {
            Type arrayType = TypeResolver.FindType(metadata.assemblyQualifiedName);

            if(arrayType != null)
            {
                var entries = metadata.value as List<MemberMetadata>;
                var entryType = arrayType.GetElementType();
                // Length equals the number of stored entries, not the original length: entries
                // that were null or not serializable were skipped when saving, so an original
                // array of 4 with one null element is rebuilt with 3 elements, the later ones
                // moved down.
                var array = Array.CreateInstance(entryType, entries.Count);
                // Deserializer chosen from the declared element type for every entry, as in
                // ListDeserializer.
                var deserializer = FindDeserializer(TypeResolver.GetMemberValueType(entryType));

                for (int i = 0; i < entries.Count; i++)
                {
                    array.SetValue(deserializer(entries[i], references), i);
                }

                return array;
            }
            else
            {
                return null;
            }
        }
        //=~=~=~=~=GENERIC 
        private static MemberMetadataDeserializer FindDeserializer(MemberValueType type)
        {
            // Stays null when the table has no entry for the given kind.
            MemberMetadataDeserializer deserializer = null;

           memberMetadataDeserializers.TryGetValue(type, out deserializer);

           return deserializer;
        }
        private static void DeserializeProperty(object target, MemberMetadata data, Dictionary<int, UnityEngine.Object> references)
        {
            Type type = target.GetType();
            // GetProperty by name finds public properties only; a name the target type does not
            // have is skipped without error.
            PropertyInfo propertyInfo = type.GetProperty(data.name);

            if (propertyInfo != null)
            {
                // Deserializer chosen by the stored valueType, not by the property's declared
                // type.
                MemberMetadataDeserializer deserializer =  FindDeserializer(data.valueType);

                if (deserializer != null)
                {
                    // The null index argument means only non-indexed properties are set.
                    propertyInfo.SetValue(target, deserializer(data, references), null);
                }
            }
        }
        private static void DeserializeField(object target, MemberMetadata data, Dictionary<int, UnityEngine.Object> references)
        {
            Type type = target.GetType();
            // GetField by name finds public fields only; an unknown name is skipped without error.
            FieldInfo field = type.GetField(data.name);

            if (field != null)
            {
                MemberMetadataDeserializer deserializer = FindDeserializer(data.valueType);

                if (deserializer != null)
                {
                    // For a struct created by ClassOrStructDeserializer the target is boxed, so
                    // this updates the boxed copy that method returns.
                    field.SetValue(target, deserializer(data, references));
                }
            }
        }

        private static void DeserializeComponent(UnityEngine.Component target, List<MemberMetadata> members, Dictionary<int, UnityEngine.Object> references)
        {
            // A null component happens when GetComponent finds nothing of the stored type, and
            // that component's members are then dropped.
            if (target == null || members == null)
            {
                return;
            }

            for (int i = 0; i < members.Count; i++)
            {
                if (members[i].memberType == MemberType.Property)
                {
                    DeserializeProperty(target, members[i], references);
                }
                else if (members[i].memberType == MemberType.Field)
                {
                    DeserializeField(target, members[i], references);
                }
            }
        }

        private static void DeserializeGameObjectComponents(GameObject target, List<ComponentMetadata> components, Dictionary<int, UnityEngine.Object> references, bool deserializeUnityComponents)
        {
            for (int i = 0; i < components.Count; i++)
            {
                // Components are located on the already rebuilt object by type;
                // RecreateGameObjectFromMetadata added one of each resolvable type.
                Type type = TypeResolver.FindType(components[i].assemblyQualifiedName);

                if(type != null)
                {
                    Component targetComponent = null;
                    
                    // Transform is taken straight from target.transform instead of through
                    // GetComponent.
                    if(type == TypeResolver.TransformType)
                    {
                        targetComponent = target.transform;
                    }
                    else
                    {
                        targetComponent = target.GetComponent(type);
                    }

                    // MonoBehaviours and the Transform are always restored; other built-in
                    // components only when the prefab allows it, or always when there is no
                    // prefab.
                    if (targetComponent is MonoBehaviour)
                    {
                        DeserializeComponent(targetComponent, components[i].members, references);

                    }
                    else if (targetComponent is Transform || deserializeUnityComponents)
                    {
                        DeserializeComponent(targetComponent, components[i].members, references);
                    }
                }
            }
        }
        private static void DeserializeGameObjectProperties(GameObject target, List<MemberMetadata> properties, Dictionary<int, UnityEngine.Object> references)
        {
            // Each stored GameObject property, such as name, is set through DeserializeProperty on
            // the GameObject itself.
            for (int i = 0; i < properties.Count; i++)
            {
                DeserializeProperty(target, properties[i], references);
            }
        }
        private static void DeserializeGameObjectMembersAndComponents(GameObject root, GameObjectMetadata data, Dictionary<int, UnityEngine.Object> references, bool ignorePrefab)
        {
            DeserializeGameObjectProperties(root, data.properties, references);

            bool deserializeUnityComponents = true;

            // A prefabID of -1 marks an object built without a prefab; for a prefab the database
            // decides whether built-in components are overwritten.
            if(data.prefabID >= 0)
            {
                deserializeUnityComponents = BrinonexDatabase.CanDeserializeUnityComponents(data.prefabID);
            }

            DeserializeGameObjectComponents(root, data.components, references, deserializeUnityComponents);

            //Look if there is a prefab, if we have a prefab we can ignore the serialized children and all that since the prefab is the deserialized for the children.
            if (data.prefabID < 0 || ignorePrefab)
            {
                // Children are matched by index; if the live object and the data differ in child
                // count, only the first min(childCount, children.Count) pairs are filled, e.g. 3
                // live children and 2 stored ones fill children 0 and 1.
                int count = Mathf.Min(root.transform.childCount, data.children.Count);

                for (int i = 0; i < count; i++)
                {
                    GameObject child = root.transform.GetChild(i).gameObject;

                    // Inside the loop children.Count is at least 1, so ignorePrefab is always true
                    // for descendants and their stored children are walked even when they have a
                    // prefab ID.
                    DeserializeGameObjectMembersAndComponents(child, data.children[i], references, data.children.Count > 0);
                }
            }
        }      
        private static GameObject RecreateGameObjectFromMetadata(GameObjectMetadata data, Dictionary<int, UnityEngine.Object> references)
        {
            //Create a gameobject and add the required components
            GameObject root = BrinonexDatabase.GetItem(data.prefabID) as GameObject;

            // When the database gives no GameObject for prefabID, an empty GameObject is made;
            // otherwise the prefab is cloned, bringing its own components and children.
            if (root == null)
            {
                root = new GameObject();
            }
            else
            {
                root = BrinonexUtilities.Instantiate(root);
            }

            // Registered under the stored scene ID so references recorded at serialization resolve
            // to the new object; Dictionary.Add throws if two entries share a scene ID.
            references.Add(data.sceneID, root);

            for (int i = 0; i < data.components.Count; i++)
            {
                Type type = TypeResolver.FindType(data.components[i].assemblyQualifiedName);

                if (type != null)
                {
                    // An existing component of the type, from the prefab clone or the Transform
                    // every GameObject has, is reused rather than added again.
                    Component component = root.GetComponent(type);

                    if (component == null)
                    {
                        component = root.AddComponent(type);
                    }

                    // Components whose type cannot be resolved are not registered, so references
                    // to them resolve to null in the member phase.
                    references.Add(data.components[i].sceneID, component);
                }

            }

            //All these objects are needs for resolving references at a later point.
            //Once the hierarchy has been recreated we can start assigning references for the components and properties that contain references.
            return root;
        }
        /// <summary>
        /// Depth-first: each child subtree is fully created and registered before being parented,
        /// and children are appended in stored order after any children the prefab clone already
        /// had.
        /// </summary>
        private static GameObject RecreateGameObjectHierarchy(GameObjectMetadata data, Dictionary<int, UnityEngine.Object> references)
        {
            GameObject root = RecreateGameObjectFromMetadata(data, references);

            for (int i = 0; i < data.children.Count; i++)
            {
                GameObject child = RecreateGameObjectHierarchy(data.children[i], references);

                // SetParent with its default keeps world position; local position, rotation and
                // scale come later from the stored Transform properties in the member phase.
                child.transform.SetParent(root.transform);
            }

            return root;
        }

        //********************************************************************
        //***********GLOBAL PUBLIC DESERIALIZER*******************************
        //********************************************************************
        private static void ProcessGameObjectMetadata(GameObjectMetadata data)
        {
            // Walks GameObject properties, then every component's members, then recurses into
            // children, so every top-level MemberMetadata in the tree reaches
            // ProcessMemberMetadata.
            for(int i = 0; i < data.properties.Count; i++)
            {
                ProcessMemberMetadata(data.properties[i]);
            }
            for(int i = 0; i < data.components.Count; i++)
            {
                for(int j = 0; j < data.components[i].members.Count; j++)
                {
                    ProcessMemberMetadata(data.components[i].members[j]);
                }
            }
            for(int i = 0; i < data.children.Count; i++)
            {
                ProcessGameObjectMetadata(data.children[i]);
            }
        }
        private static GameObject Deserialize(GameObjectMetadata data, bool processMetadata = true, bool deserializeMembers = true)
        {
            // Fresh map per call from stored scene ID to recreated object, filled in the creation
            // phase and read in the member phase.
            Dictionary<int, UnityEngine.Object> references = new Dictionary<int, UnityEngine.Object>();

            if (processMetadata)
            {
                ProcessGameObjectMetadata(data);
            }

            // The whole hierarchy exists before any member is set, so a reference to an object
            // later in the tree still resolves.
            GameObject root = RecreateGameObjectHierarchy(data, references);

            if (deserializeMembers)
            {
                // ignorePrefab is true at the root so its stored children are applied even when
                // the root came from a prefab.
                DeserializeGameObjectMembersAndComponents(root, data, references, true);
            }

            return root;
        }

        //********************************************************************
        //***********METADATA PROCCESSERS*************************************
        //********************************************************************
        private static MemberMetadata MemberMetadataFromPrimitive(string name, object value, MemberType memberType)
        {
            Type type = value.GetType();

            // Only types that TypeResolver marks for conversion keep their assembly-qualified
            // name; other primitives are stored with an empty name.
            if (TypeResolver.IsPrimitiveWithConversion(type))
            {
                return new MemberMetadata(name, value, type.AssemblyQualifiedName, memberType, MemberValueType.Primitive);
            }
            else
            {//the types will be processed at a later point. Could be null too.
                return new MemberMetadata(name, value, string.Empty, memberType, MemberValueType.Primitive);
            }
        }
        private static MemberMetadata MemberMetadataFromClassOrStruct(string name, object value, MemberType memberType)
        {
            // The value starts as null and is replaced by the member list once all fields and
            // properties are read.
            MemberMetadata memberMetadata = new MemberMetadata(name, null, value.GetType().AssemblyQualifiedName, memberType, MemberValueType.ClassOrStruct);
            Type type = value.GetType();
            FieldInfo[] fields = TypeResolver.GetSerializableFields(type);
            List<MemberMetadata> members = new List<MemberMetadata>();

            for (int i = 0; i < fields.Length; i++)
            {
                MemberMetadataSerializer serializer = FindSerializer(TypeResolver.GetMemberValueType(fields[i].FieldType));
                object fieldValue = fields[i].GetValue(value);

                // Null values and types with no serializer are left out, so on restore those
                // members keep the defaults of a freshly constructed instance. A field of class
                // type comes back into this method through the table.
                if (serializer != null && fieldValue != null)
                {
                    members.Add(serializer(fields[i].Name, fieldValue, MemberType.Field));
                }

            }

            // Properties are stored after fields, and ClassOrStructDeserializer applies them in
            // this same order.
            PropertyInfo[] properties = TypeResolver.GetSerializableProperties(type);

            for (int i = 0; i < properties.Length; i++)
            {
                MemberMetadataSerializer serializer = FindSerializer(TypeResolver.GetMemberValueType(properties[i].PropertyType));
                object propertyValue = properties[i].GetValue(value, null);

                if (serializer != null && propertyValue != null)
                {
                    members.Add(serializer(properties[i].Name, propertyValue, MemberType.Property));
                }
            }

            memberMetadata.value = members;

            return memberMetadata;
        }
        private static MemberMetadata MemberMetadataFromList(string name, object value, MemberType memberType)
        {
            MemberMetadata memberMetadata = new MemberMetadata(name, null, value.GetType().AssemblyQualifiedName, memberType, MemberValueType.List);
            List<MemberMetadata> members = new List<MemberMetadata>();
            IList listValue = value as IList;

            for (int i = 0; i < listValue.Count; i++)
            {
                object entryValue = listValue[i];

                // Null and non-serializable entries are dropped, so the stored list can be shorter
                // than the original and the index names can skip numbers, e.g. entries named 0 and
                // 2 when element 1 was null.
                if (entryValue != null && TypeResolver.IsSerializable(entryValue.GetType()))
                {//Since there is no way for us in this moment to know the name of the field so we just use the i value as the name of the entry.
                    // Serializer chosen by each entry's runtime type, so a derived object in a
                    // list is stored as its own type.
                    MemberMetadataSerializer serializer = FindSerializer(TypeResolver.GetMemberValueType(entryValue.GetType()));

                    if (serializer != null)
                    {
                        members.Add(serializer(i.ToString(), entryValue, MemberType.ListEntry));
                    }
                }

            }

            memberMetadata.value = members;

            return memberMetadata;
        }
        private static MemberMetadata MemberMetadataFromArray(string name, object value, MemberType memberType)
        {
            MemberMetadata memberMetadata = new MemberMetadata(name, null, value.GetType().AssemblyQualifiedName, memberType, MemberValueType.Array);
            List<MemberMetadata> entries = new List<MemberMetadata>();
            var array = value as Array;
                       
            for (int i = 0; i < array.Length; i++)
            {
                var entryValue = array.GetValue(i);

                // Same filtering as for lists: skipped elements shorten the stored array and leave
                // gaps in the index names.
                if (entryValue != null && TypeResolver.IsSerializable(entryValue.GetType()))
                {//Since there is no way for us in this moment to know the name of the field so we just use the i value as the name of the entry.
                    MemberMetadataSerializer serializer = FindSerializer(TypeResolver.GetMemberValueType(entryValue.GetType()));

                    if (serializer != null)
                    {
                        entries.Add(serializer(i.ToString(), entryValue, MemberType.ArrayEntry));
                    }
                }

            }

            memberMetadata.value = entries;

            return memberMetadata;
        }
        private static MemberMetadata MemberMetadataFromSceneReference(string name, object value, MemberType memberType)
        {
            UnityEngine.Object reference = value as UnityEngine.Object;

            // The comparison uses UnityEngine.Object equality, so a destroyed object counts as
            // null and is stored as -1 with an empty type name.
            if (reference != null)
            {
                // The instance ID stored here matches the scene IDs recorded for GameObjects and
                // components, which is what SceneReferenceDeserializer looks up.
                return new MemberMetadata(name, reference.GetInstanceID(), value.GetType().AssemblyQualifiedName, memberType, MemberValueType.SceneReference);
            }
            else
            {
                return new MemberMetadata(name, -1, string.Empty, memberType, MemberValueType.SceneReference);
            }
        }
        private static MemberMetadata MemberMetadataFromEnum(string name, object value, MemberType memberType)
        {
            // The enum value is stored as it is, together with its type name.
            return new MemberMetadata(name, value, value.GetType().AssemblyQualifiedName, memberType, MemberValueType.Enum);
        }
        //**GENERIC
        private static MemberMetadataSerializer FindSerializer(MemberValueType memberValueType)
        {
            MemberMetadataSerializer serializer = null;

            memberMetadataSerializers.TryGetValue(memberValueType, out serializer);

            return serializer;
        }
        //********************************************************************
        //***********METADATA SERIALIZERS*************************************
        //********************************************************************
        private static ComponentMetadata ComponentMetadataFromComponentInstance(Component component)
        {
            Type componentType = component.GetType();
            List<MemberMetadata> members = new List<MemberMetadata>();

            // MonoBehaviours give their serializable fields; built-in components give only the
            // properties listed in SupportedUnityDataTypes, so an unlisted built-in type yields a
            // component entry with no members.
            if (component is MonoBehaviour)
            {
                FieldInfo[] fields = TypeResolver.GetSerializableFields(componentType);

                for (int i = 0; i < fields.Length; i++)
                {
                    object value = fields[i].GetValue(component);

                    if (value != null)
                    {
                        Type type = value.GetType();

                        // Kind chosen from the runtime type of the value, not from the field's
                        // declared type.
                        MemberValueType valueType = TypeResolver.GetMemberValueType(type);

                        MemberMetadataSerializer serializer = FindSerializer(valueType);

                        if (serializer != null)
                        {
                            members.Add(serializer(fields[i].Name, value, MemberType.Field));
                        }
                        else
                        {
                            // Unsupported kinds are logged and left out of the metadata.
                            Debug.Log("Type " + type + " is not supported yet :<");
                        }
                    }
                }
            }
            else
            {
                var properties = SupportedUnityDataTypes.GetProperties(componentType);

                for (int i = 0; i < properties.Length; i++)
                {
                    object value = properties[i].GetValue(component, null);
                    Type type = value.GetType();
                    MemberValueType valueType = TypeResolver.GetMemberValueType(type);
                    MemberMetadataSerializer serializer = FindSerializer(valueType);

                    if(serializer != null)
                    {
                        members.Add(serializer(properties[i].Name, value, MemberType.Property));
                    }
                    else
                    {
                        Debug.Log("Type " + type + " is not supported yet :<");
                    }
                }
            }

            // The component's instance ID becomes its scene ID so scene references to it can be
            // matched on restore.
            return new ComponentMetadata(component.GetInstanceID(), componentType.AssemblyQualifiedName, members);
        }


        //This function will returns a GameObjectMetadata instance that is a clone of the passed gameObject.
        public static GameObjectMetadata GameObjectMetadataFromGameObjectInstance(GameObject gameObject, bool includeChildren)
        {
            // A null GameObject logs a warning and yields null instead of metadata.
            if (BrinonexUtilities.LogIfNull(gameObject, "gameObject is null!"))
            {
                return null;
            }

            //This fields contains all the metadata that is needed to fully represent a Component, gameObject and ANY monobehaviour.

            //Components store any script information. YES ANY! it also stores components from scripts that our thrid sources.
            List<ComponentMetadata> components = new List<ComponentMetadata>();
            Component[] allComponents= gameObject.GetComponents<Component>();

            // Components whose type TypeResolver rejects are skipped entirely, so their scene IDs
            // are never recorded.
            for (int i = 0; i < allComponents.Length; i++)
            {
                if (TypeResolver.IsSerializable(allComponents[i].GetType()))
                {
                    components.Add(ComponentMetadataFromComponentInstance(allComponents[i]));
                }
            }

            List<MemberMetadata> properties = new List<MemberMetadata>();
            // Only the listed GameObject properties, such as name, are read, and only primitive
            // values among them are kept.
            var gameObjectProperties = SupportedUnityDataTypes.GetProperties(TypeResolver.GameObjectType);

            for(int i = 0; i < gameObjectProperties.Length; i++)
            {
                object value = gameObjectProperties[i].GetValue(gameObject, null);
                
                if(TypeResolver.IsPrimitive(value.GetType()))
                {//These values are primitive like vectors or quaternion, so we can use a single method for all the cases.
                    properties.Add(MemberMetadataFromPrimitive(gameObjectProperties[i].Name, value, MemberType.Property));
                }
            }

            //Children store a set of GameObjectMetadata to recreate its place in the world.
            List<GameObjectMetadata> children = new List<GameObjectMetadata>();

            //As each child is a GameObject it will also store a set of properties, components, and children.
            if (includeChildren)
            {
                // includeChildren only gates this level; each child decides for its own children
                // through TypeResolver.ShouldSerializeChildren.
                for (int i = 0; i < gameObject.transform.childCount; i++)
                {
                    Transform child = gameObject.transform.GetChild(i);

                    bool includeChildsChildren = TypeResolver.ShouldSerializeChildren(child.gameObject);

                    //This is recurssion as the GameObjectMetadataFromGameObjectInstance will callback this function
                    children.Add(GameObjectMetadataFromGameObjectInstance(child.gameObject, includeChildsChildren));
                }
            }

            // The GameObject's instance ID becomes its scene ID; TypeResolver.GetPrefabID supplies
            // the prefab ID that rebuilding uses to clone a prefab.
            return new GameObjectMetadata(gameObject.GetInstanceID(), TypeResolver.GetPrefabID(gameObject), components, properties, children);
        }
    }
}
