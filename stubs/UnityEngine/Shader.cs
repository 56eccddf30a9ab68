// Stand-in for Unity's UnityEngine.Shader: named shaders and global values kept in memory (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
        private static readonly Dictionary<string, Vector4> globalVectors = new Dictionary<string, Vector4>();
        private static readonly Dictionary<string, Vector4[]> globalVectorArrays = new Dictionary<string, Vector4[]>();

        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader { name = name };
                shaders[name] = shader;
            }
            return shader;
        }

        public static void SetGlobalFloat(string name, float value) => globalFloats[name] = value;
        public static float GetGlobalFloat(string name) => globalFloats.TryGetValue(name, out float value) ? value : 0f;

        public static void SetGlobalInt(string name, int value) => globalFloats[name] = value;
        public static int GetGlobalInt(string name) => (int)GetGlobalFloat(name);

        public static void SetGlobalVector(string name, Vector4 value) => globalVectors[name] = value;
        public static Vector4 GetGlobalVector(string name) => globalVectors.TryGetValue(name, out Vector4 value) ? value : default(Vector4);

        public static void SetGlobalColor(string name, Color value) => globalVectors[name] = value;
        public static Color GetGlobalColor(string name) => GetGlobalVector(name);

        public static void SetGlobalVectorArray(string name, List<Vector4> values) => globalVectorArrays[name] = values.ToArray();
        public static void SetGlobalVectorArray(string name, Vector4[] values) => globalVectorArrays[name] = (Vector4[])values.Clone();
        public static Vector4[] GetGlobalVectorArray(string name) => globalVectorArrays.TryGetValue(name, out Vector4[] values) ? (Vector4[])values.Clone() : null;

        internal static void ResetGlobals()
        {
            shaders.Clear();
            globalFloats.Clear();
            globalVectors.Clear();
            globalVectorArrays.Clear();
        }
    }
}
