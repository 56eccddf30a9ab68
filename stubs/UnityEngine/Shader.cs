// Stand-in for Unity's UnityEngine.Shader: named shaders and the global values set on them, read back as Unity's GetGlobal* does;
// as in Unity, a global array keeps the length it was first set with (a longer one is cut, a shorter one fills its first elements).
using System.Collections.Generic;

namespace UnityEngine;

public class Shader : Object
{
    private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
    private static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

    private Shader() { }

    /// <summary>
    /// An unknown name gets a new shader here, whereas Unity's Shader.Find returns null for it.
    /// </summary>
    public static Shader Find(string name)
    {
        if (!shaders.TryGetValue(name, out Shader shader) || shader == null)
            shaders[name] = shader = new Shader { name = name };
        return shader;
    }

    public static void SetGlobalFloat(string name, float value) => globals[name] = value;
    public static void SetGlobalInt(string name, int value) => globals[name] = (float)value;
    public static void SetGlobalVectorArray(string name, List<Vector4> values)
    {
        Vector4[] array = globals.TryGetValue(name, out object value) ? (Vector4[])value : new Vector4[values.Count];
        values.CopyTo(0, array, 0, System.Math.Min(values.Count, array.Length));
        globals[name] = array;
    }
    public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out object value) ? (float)value : 0f;
    public static int GetGlobalInt(string name) => (int)GetGlobalFloat(name);
    public static Vector4[] GetGlobalVectorArray(string name) => globals.TryGetValue(name, out object value) ? (Vector4[])value : null;

    internal static void ResetGlobals()
    {
        shaders.Clear();
        globals.Clear();
    }
}
