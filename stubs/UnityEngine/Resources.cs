// Stand-in for Unity's UnityEngine.Resources: assets registered by path, else files under Resources/ in the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

public sealed class Resources
{
    /// <summary>
    /// Only files with these extensions are found on disk, loaded as TextAsset or ScriptableObject,
    /// whereas Unity loads any imported asset type, such as textures or prefabs.
    /// </summary>
    private static readonly string[] s_Extensions = { ".json", ".txt", ".bytes" };
    private static readonly List<(string path, Object asset)> s_Registered = new List<(string, Object)>();
    private static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

    private static readonly JsonSerializerSettings s_JsonSettings = new JsonSerializerSettings
    {
        ContractResolver = new SerializedFieldsResolver(),
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

    public static void Register(string path, Object asset) => s_Registered.Add((Normalize(path), asset));

    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

    private static Object Load(string path, Type systemTypeInstance)
    {
        path = Normalize(path);
        for (int i = s_Registered.Count - 1; i >= 0; i--)
        {
            if (s_Registered[i].path != path)
                continue;
            Object match = Match(s_Registered[i].asset, systemTypeInstance);
            if (match != null)
                return match;
        }
        string file = FindFile(path);
        return file == null ? null : LoadFile(file, systemTypeInstance);
    }

    public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
    public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

    private static Object[] LoadAll(string path, Type systemTypeInstance)
    {
        path = Normalize(path);
        var found = new List<Object>();
        foreach (var (assetPath, asset) in s_Registered.OrderBy(entry => entry.path, StringComparer.Ordinal))
        {
            Object match = path.Length > 0 && assetPath != path && !assetPath.StartsWith(path + "/", StringComparison.Ordinal) ? null : Match(asset, systemTypeInstance);
            if (match != null)
                found.Add(match);
        }
        string folder = Path.Combine(Root, path);
        if (Directory.Exists(folder))
        {
            IEnumerable<string> files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Where(file => s_Extensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
                .OrderBy(file => Path.GetRelativePath(Root, file).Replace('\\', '/'), StringComparer.Ordinal);
            foreach (string file in files)
            {
                Object asset = LoadFile(file, systemTypeInstance);
                if (asset != null)
                    found.Add(asset);
            }
        }
        return found.ToArray();
    }

    /// <summary>
    /// Only cached TextAssets are forgotten and the returned operation is already complete, whereas
    /// Unity unloads every unreferenced asset and may finish in a later frame.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets()
    {
        foreach (var key in s_Loaded.Keys.Where(key => key.Item2 == typeof(TextAsset)).ToList())
            s_Loaded.Remove(key);
        var operation = new AsyncOperation();
        operation.Complete();
        return operation;
    }

    internal static void ResetState()
    {
        s_Registered.Clear();
        s_Loaded.Clear();
    }

    private static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

    private static Object Match(Object asset, Type type)
    {
        if (asset == null)
            return null;
        if (type.IsInstanceOfType(asset))
            return asset;
        return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
    }

    private static string FindFile(string path)
    {
        string full = Path.Combine(Root, path);
        string folder = Path.GetDirectoryName(full);
        if (!Directory.Exists(folder))
            return null;
        string name = Path.GetFileName(full);
        return Directory.GetFiles(folder)
            .Where(file => Path.GetFileNameWithoutExtension(file) == name && s_Extensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
            .OrderBy(file => file, StringComparer.Ordinal)
            .FirstOrDefault();
    }

    // A .json file loads as a ScriptableObject when one is asked for; any such file loads as a TextAsset.
    private static Object LoadFile(string file, Type type)
    {
        // A ScriptableObject here comes only from a .json file filled in by Json.NET, whereas
        // Unity reads it from its serialized asset.
        bool scriptable = typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract;
        Type kind = scriptable ? type : typeof(TextAsset);
        if (!scriptable && !type.IsAssignableFrom(typeof(TextAsset)))
            return null;
        if (scriptable && Path.GetExtension(file).ToLowerInvariant() != ".json")
            return null;
        if (s_Loaded.TryGetValue((file, kind), out Object cached) && cached != null)
            return cached;
        Object asset;
        string name = Path.GetFileNameWithoutExtension(file);
        if (scriptable)
        {
            ScriptableObject instance = ScriptableObject.CreateUninitialized(type);
            try { JsonConvert.PopulateObject(File.ReadAllText(file), instance, s_JsonSettings); }
            catch (JsonException e)
            {
                Debug.LogError("Resources: could not read '" + file + "' as " + type.Name + ": " + e.Message);
                return null;
            }
            instance.name = name;
            instance.m_IsAsset = true;
            instance.Wake();
            asset = instance;
        }
        else
            asset = new TextAsset(name, File.ReadAllBytes(file)) { m_IsAsset = true };
        s_Loaded[(file, kind)] = asset;
        return asset;
    }

    // Reads and writes the fields that Unity serializes (public or [SerializeField]); references to engine objects are left alone.
    private sealed class SerializedFieldsResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType) => Cloner.SerializedFields(objectType).Where(field => !typeof(Object).IsAssignableFrom(field.FieldType)).Cast<MemberInfo>().ToList();

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Readable = true;
            property.Writable = true;
            return property;
        }
    }
}
