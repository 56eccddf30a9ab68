// Stand-in for Unity's UnityEngine.LayerMask and the project's layer names (engine not available here).
using System;

namespace UnityEngine;

[Serializable]
public struct LayerMask
{
    private static readonly string[] layerNames = CreateLayerNames();

    [SerializeField] private int m_Mask;

    private static string[] CreateLayerNames()
    {
        var names = new string[32];
        for (int i = 0; i < names.Length; i++)
            names[i] = string.Empty;
        names[0] = "Default";
        names[1] = "TransparentFX";
        names[2] = "Ignore Raycast";
        names[4] = "Water";
        names[5] = "UI";
        names[8] = "Player";
        names[9] = "NonVolatileTriggers";
        names[10] = "Tiles";
        return names;
    }

    public int value { get => m_Mask; set => m_Mask = value; }

    public static implicit operator int(LayerMask mask) => mask.m_Mask;

    public static implicit operator LayerMask(int intVal)
    {
        LayerMask mask;
        mask.m_Mask = intVal;
        return mask;
    }

    public static int NameToLayer(string layerName)
    {
        if (string.IsNullOrEmpty(layerName))
            return -1;
        return Array.IndexOf(layerNames, layerName);
    }

    public static string LayerToName(int layer)
    {
        if (layer < 0 || layer >= layerNames.Length)
            return string.Empty;
        return layerNames[layer];
    }

    public static int GetMask(params string[] layerNames)
    {
        if (layerNames == null)
            throw new ArgumentNullException(nameof(layerNames));
        int mask = 0;
        foreach (string name in layerNames)
        {
            int layer = NameToLayer(name);
            if (layer != -1)
                mask |= 1 << layer;
        }
        return mask;
    }
}
