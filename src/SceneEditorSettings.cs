/*
 * Editor asset holding the level prefab, the remembered level paths and the core prefabs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[CreateAssetMenu()]
public class SceneEditorSettings : ScriptableObject
{
    public Scene scenePrefab;

    public string lastLoadedLevelPath = string.Empty;
    public string lastSavedLevelPath = string.Empty;

    public List<GameObject> coreObjectPrefabs = new List<GameObject>();

    public string GetLastSavedLevelName()
    {
        // For "Levels/forest.json" this returns "forest".
        return Path.GetFileNameWithoutExtension(lastSavedLevelPath);
    }
}
