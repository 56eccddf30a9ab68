/*
 * Holds the list of story worlds, each loading its level text assets from a Resources folder. It
 * maps world and map indexes to asset names, global indexes and collectable data. Vial and bolt
 * counts and the rescuable NPC are found by searching each level's text, not by loading the level.
 * Results are cached per (world, map) key. The Override methods can fill those caches in advance
 * or replace entries.
 */
#region Libraries

using Brinonex;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

#endregion

#region Structures

/// <summary>
/// A world's map index is the position of a level asset in the list returned by GetMapAssets.
/// </summary>
[System.Serializable]
public class WorldData
{
    public string ID = "WORLD_1";
    public string resourcesLevelPath = "Levels/MainStory/World01";

    public int boltsRequiredToLeaveWorld = 2;

    private List<TextAsset> mapAssets;

    public Sprite vialsButtonSprite;

    public List<LevelMetadata> levels
    {
        get;
        private set;
    }

    /// <summary>
    /// Loads the assets lazily on first use. A null or empty list triggers another LoadAll, so a
    /// folder with no assets is searched again on every call.
    /// </summary>
    public List<TextAsset> GetMapAssets()
    {
        if(mapAssets == null || mapAssets.Count == 0)
        {
            mapAssets = new List<TextAsset>(Resources.LoadAll<TextAsset>(resourcesLevelPath));
        }

        return mapAssets;
    }
}
#endregion

[CreateAssetMenu()]
[ResourcesPath("GameModeStoryWorlds")]
public class GameModeBaseStoryWorldSettings : ScriptableSingleton<GameModeBaseStoryWorldSettings>
{
    public List<WorldData> worlds = new List<WorldData>();

    #region Static Methods

    /// <summary>
    /// Only upper bounds are checked, so indexes must be non-negative. An out-of-range world or map
    /// gives an empty name.
    /// </summary>
    public static string GetMapAssetName(int worldIndex, int mapIndex)
    {
        if (self.worlds.Count > worldIndex)
        {
            WorldData data = self.worlds[worldIndex];

            if (data.GetMapAssets().Count > mapIndex)
            {
                return data.GetMapAssets()[mapIndex].name;
            }
        }

        return string.Empty;
    }

    public static WorldData GetWorld(int worldIndex)
    {
        return self.worlds[worldIndex];
    }

    public static WorldData GetWorld(string worldID, out int index)
    {
        // With no matching ID, data is null and IndexOf looks for null, which gives -1 when the
        // list holds no null entry.
        WorldData data = self.worlds.Find(x => x.ID == worldID);
        index = self.worlds.IndexOf(data);

        return data;
    }

    public static int GetWorldMapCount(int worldIndex)
    {
        WorldData data = GetWorld(worldIndex);
        List<TextAsset> maps = data.GetMapAssets();

        return maps.Count;
    }

    /// <summary>
    /// Adds the map counts of all earlier worlds to mapIndex. For example, worlds with 10 and 8
    /// maps, world 2 and map 3, give 3 + 10 + 8 = 21.
    /// </summary>
    public static int GetMapGlobalIndex(int worldIndex, int mapIndex)
    {
        int index = mapIndex;

        for(int i=0; i<worldIndex; i++)
        {
            index += self.worlds[i].GetMapAssets().Count;
        }

        return index;
    }

    /// <summary>
    /// Each entry is filled either by the first Get call for that key or by an Override call. A
    /// cached entry is never recomputed, so an override stays until it is replaced.
    /// </summary>
    static Dictionary<Vector2INT, CollectableNPC> collectableCharactersCache = new Dictionary<Vector2INT, CollectableNPC>();
    static Dictionary<Vector2INT, int> collectableVialsCountCache = new Dictionary<Vector2INT, int>();
    static Dictionary<Vector2INT, int> collectableBoltsCountCache = new Dictionary<Vector2INT, int>();

    static object charactersCacheLock = new object();
    static object vialsCountCacheLock = new object();
    static object boltsCountCacheLock = new object();

    /// <summary>
    /// Inserts or replaces, so the given count wins over the one counted from the level text.
    /// </summary>
    public static void OverrideMapVialsCount(int worldIndex, int mapIndex, int count)
    {
        lock(vialsCountCacheLock)
        {
            Vector2INT cacheKey = new Vector2INT(worldIndex, mapIndex);
            if(collectableVialsCountCache.ContainsKey(cacheKey))
            {
                collectableVialsCountCache[cacheKey] = count;
            }
            else
            {
                collectableVialsCountCache.Add(cacheKey, count);
            }
        }
    }

    public static void OverrideMapBoltsCount(int worldIndex, int mapIndex, int count)
    {
        lock(boltsCountCacheLock)
        {
            Vector2INT cacheKey = new Vector2INT(worldIndex, mapIndex);
            if(collectableBoltsCountCache.ContainsKey(cacheKey))
            {
                collectableBoltsCountCache[cacheKey] = count;
            }
            else
            {
                collectableBoltsCountCache.Add(cacheKey, count);
            }
        }
    }

    public static void OverrideMapCollectableNPC(int worldIndex, int mapIndex, CollectableNPC collectableNPC)
    {
        lock(collectableCharactersCache)
        {
            Vector2INT cacheKey = new Vector2INT(worldIndex, mapIndex);

            if (collectableCharactersCache.ContainsKey(cacheKey))
            {
                collectableCharactersCache[cacheKey] = collectableNPC;
            }
            else
            {
                collectableCharactersCache.Add(cacheKey, collectableNPC);
            }
        }
    }

    public static int GetVialsCountFromText(string source)
    {
        var matches = Regex.Matches(source, "CollectableVial,");
        return matches.Count;
    }

    public static int GetBoltsCountFromText(string source)
    {
        var matches = Regex.Matches(source, "CollectableBolt,");
        return matches.Count;
    }

    /// <summary>
    /// Parses only the first "CollectableNPC," occurrence and returns -1 when there is none.
    /// </summary>
    public static int GetCollectableNPCFromText(string source)
    {
        int npcIndex = source.IndexOf("CollectableNPC,");

        if(npcIndex != -1)
        {
            // Searches backward from the NPC marker for the nearest preceding prefabID key. The
            // number is then read up to the next comma, for example "\"prefabID\": 42," gives 42.
            int prefabIndex = source.LastIndexOf("\"prefabID\": ", npcIndex);
            int commaIndex = source.IndexOf(",", prefabIndex);

            // 12 is the length of the key text "\"prefabID\": ", so startIndex lands on the first
            // digit.
            int startIndex = prefabIndex + 12;
            string value = source.Substring(startIndex, commaIndex - startIndex);
            return int.Parse(value);
        }

        return -1;
    }

    /// <summary>
    /// Counts occurrences of "CollectableVial," in the level text. A world or map index past the
    /// end yields and caches the default of 3.
    /// </summary>
    public static int GetMapVialsCount(int worldIndex, int mapIndex)
    {
        int result = 3;
        Vector2INT cacheKey = new Vector2INT(worldIndex, mapIndex);

        if(collectableVialsCountCache.TryGetValue(cacheKey, out int cachedResult))
        {
            return cachedResult;
        }

        if (self.worlds.Count > worldIndex)
        {
            WorldData data = self.worlds[worldIndex];

            if(data.GetMapAssets().Count > mapIndex)
            {
                result = Regex.Matches(data.GetMapAssets()[mapIndex].text, "CollectableVial,").Count;

                //add to cache
                collectableVialsCountCache.Add(cacheKey, result);

                return result;
            }
        }

        collectableVialsCountCache.Add(cacheKey, result);

        return result;
    }

    public static int GetBoltsCount(int worldIndex, int mapIndex)
    {
        int result = 3;

        Vector2INT cacheKey = new Vector2INT(worldIndex, mapIndex);

        if (collectableBoltsCountCache.TryGetValue(cacheKey, out int cachedResult))
        {
            return cachedResult;
        }
        else
        {
            if (self.worlds.Count > worldIndex)
            {
                WorldData data = self.worlds[worldIndex];

                if (data.GetMapAssets().Count > mapIndex)
                {
                    result = Regex.Matches(data.GetMapAssets()[mapIndex].text, "CollectableBolt,").Count;

                    //add to cache
                    collectableBoltsCountCache.Add(cacheKey, result);

                    return result;
                }
            }

            collectableBoltsCountCache.Add(cacheKey, result);

            return result;
        }
    }

    /// <summary>
    /// Uses the same prefabID parse as GetCollectableNPCFromText. The ID is looked up in
    /// BrinonexDatabase and the CollectableNPC component is read from that prefab. Any path that
    /// finds no prefab caches null, so levels without an NPC are not parsed again.
    /// </summary>
    public static CollectableNPC GetRescuableCharacter(int worldIndex, int mapIndex)
    {
        CollectableNPC result = null;

        Vector2INT cacheKey = new Vector2INT(worldIndex, mapIndex);

        //check if cache contains any characters
        //even those which are null like characters that don't exist in the level
        if (collectableCharactersCache.TryGetValue(cacheKey, out result))
        {
            return result;
        }
        else
        {
            if (self.worlds.Count > worldIndex)
            {
                WorldData data = self.worlds[worldIndex];

                if (data.GetMapAssets().Count > mapIndex)
                {
                    string text = data.GetMapAssets()[mapIndex].text;
                    int npcIndex = text.IndexOf("CollectableNPC,");

                    if (npcIndex != -1)
                    {
                        int prefabIndex = text.LastIndexOf("\"prefabID\": ", npcIndex);
                        int commaIndex = text.IndexOf(",", prefabIndex);

                        int startIndex = prefabIndex + 12;
                        string value = text.Substring(startIndex, commaIndex - startIndex);
                        int prefabID = int.Parse(value);

                        // The item is cast to GameObject, so a non-null item that is not a
                        // GameObject would fail on GetComponent.
                        Object prefab = BrinonexDatabase.GetItem(prefabID);

                        if (prefab != null)
                        {
                            GameObject prefabObject = prefab as GameObject;
                            result = prefabObject.GetComponent<CollectableNPC>();

                            //add to cache
                            collectableCharactersCache.Add(cacheKey, result);

                            return result;
                        }
                    }
                }
            }
        }

        //add to cache a null character, like levels that do not have any characters
        collectableCharactersCache.Add(cacheKey, result);

        return result;
    }

    /// <summary>
    /// Searches worlds in order and returns the first asset whose name matches. With no match it
    /// returns false and sets both indexes to -1.
    /// </summary>
    public static bool LevelAssetNameToWorldAndMapIndex(string levelAssetName, out int worldIndex, out int mapIndex)
    {
        for (int i = 0; i < self.worlds.Count; i++)
        {
            WorldData data = self.worlds[i];
            int index = data.GetMapAssets().FindIndex(x => x.name == levelAssetName);

            if (index >= 0)
            {
                worldIndex = i;
                mapIndex = index;
                return true;
            }
        }

        worldIndex = -1;
        mapIndex = -1;
        return false;
    }

    static List<LevelMetadata> levelsMetadata = new List<LevelMetadata>();
    static Dictionary<string, LevelMetadata> levelsMetadataIndexed = new Dictionary<string, LevelMetadata>();

    #endregion
}
