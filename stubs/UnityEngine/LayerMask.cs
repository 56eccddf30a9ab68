// Stand-in for Unity's UnityEngine.LayerMask and the project's layer names.
using System;

namespace UnityEngine;

[Serializable]
public struct LayerMask
{
    private static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "NonVolatileTriggers", "Tiles" };

    [SerializeField] private int m_Mask;

    public static implicit operator int(LayerMask mask) => mask.m_Mask;
    public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

    public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layerNames, layerName);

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
