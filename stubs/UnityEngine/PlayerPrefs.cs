// Stand-in for Unity's UnityEngine.PlayerPrefs: in memory, mirrored to the JSON file named by filePath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine;

public class PlayerPrefs
{
    private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
    private static string s_FilePath;

    // When set, the file's contents (if it exists) replace what is in memory; every change is written back to it.
    public static string filePath
    {
        get => s_FilePath;
        set
        {
            s_FilePath = value;
            if (string.IsNullOrEmpty(value) || !File.Exists(value))
                return;
            s_Values.Clear();
            foreach (KeyValuePair<string, JToken> entry in JObject.Parse(File.ReadAllText(value)))
            {
                switch (entry.Value.Type)
                {
                    case JTokenType.Integer:
                        s_Values[entry.Key] = entry.Value.Value<int>();
                        break;
                    case JTokenType.Float:
                        s_Values[entry.Key] = entry.Value.Value<float>();
                        break;
                    default:
                        s_Values[entry.Key] = entry.Value.Value<string>();
                        break;
                }
            }
        }
    }

    public static int GetInt(string key, int defaultValue) => s_Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
    public static string GetString(string key, string defaultValue) => s_Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;

    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetString(string key, string value) => Set(key, value ?? "");

    public static void DeleteAll()
    {
        s_Values.Clear();
        Save();
    }

    private static void Save()
    {
        if (string.IsNullOrEmpty(s_FilePath))
            return;
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_FilePath)));
        File.WriteAllText(s_FilePath, JsonConvert.SerializeObject(s_Values, Formatting.Indented));
    }

    /// <summary>
    /// Every change is written to the file at once, whereas Unity writes preferences to disk only
    /// on PlayerPrefs.Save or when the application quits.
    /// </summary>
    private static void Set(string key, object value)
    {
        s_Values[key] = value;
        Save();
    }

    internal static void ResetState()
    {
        s_Values.Clear();
        s_FilePath = null;
    }
}
