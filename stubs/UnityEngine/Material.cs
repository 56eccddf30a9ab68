// Stand-in for Unity's UnityEngine.Material: a holder of the values set on it (engine not available here).
using System.Collections.Generic;

namespace UnityEngine;

public class Material : Object
{
    private Shader m_Shader;
    private Dictionary<string, float> floats = new Dictionary<string, float>();
    private Dictionary<string, Color> colors = new Dictionary<string, Color>();
    private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
    private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

    public Material(Shader shader)
    {
        m_Shader = shader;
    }

    public Material(Material source)
    {
        m_Shader = source.m_Shader;
        name = source.name;
        floats = new Dictionary<string, float>(source.floats);
        colors = new Dictionary<string, Color>(source.colors);
        vectors = new Dictionary<string, Vector4>(source.vectors);
        textures = new Dictionary<string, Texture>(source.textures);
    }

    public Shader shader { get => m_Shader; set => m_Shader = value; }

    public Color color
    {
        get => colors.TryGetValue("_Color", out Color value) ? value : Color.white;
        set => colors["_Color"] = value;
    }

    public Texture mainTexture
    {
        get => GetTexture("_MainTex");
        set => SetTexture("_MainTex", value);
    }

    public bool HasProperty(string name)
    {
        return floats.ContainsKey(name) || colors.ContainsKey(name) || vectors.ContainsKey(name) || textures.ContainsKey(name);
    }

    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;

    public void SetInt(string name, int value) => floats[name] = value;
    public int GetInt(string name) => (int)GetFloat(name);

    public void SetColor(string name, Color value) => colors[name] = value;
    public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default(Color);

    public void SetVector(string name, Vector4 value) => vectors[name] = value;
    public Vector4 GetVector(string name) => vectors.TryGetValue(name, out Vector4 value) ? value : default(Vector4);

    public void SetTexture(string name, Texture value) => textures[name] = value;
    public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture value) ? value : null;
}
