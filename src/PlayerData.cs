/*
 * Stores player progress and settings in PlayerPrefs, under string keys built from fixed prefixes
 * and the arguments. Booleans are kept as the integers 1 or 0 through GetBool and SetBool. Per-map
 * values use keys built by MapKey, and the per-map bolt and vial counts only ever grow. Two static
 * callbacks report NPC unlocks and changes to the total vial count; they are raised only by
 * SetNPCUnlocked and by SetTotalVialsCount, which AddVials goes through.
 */
using System;
using UnityEngine;

public static class PlayerData
{
    /// <summary>
    /// Invoked with the character ID the first time that character is unlocked.
    /// </summary>
    public static Action<string> OnNPCUnlocked;
    /// <summary>
    /// Invoked with the new total each time SetTotalVialsCount runs, even if the value did not
    /// change.
    /// </summary>
    public static Action<int> OnVialsCountChanged;

    /// <summary>
    /// Both cloud properties report false.
    /// </summary>
    public static bool cloudInitialized
    {
        get { return false; }
    }

    public static bool cloudSynchronised
    {
        get { return false; }
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        // Only a stored 1 reads as true and any other stored integer reads as false; the default
        // applies only when the key is absent.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static string MapKey(int worldIndex, int mapIndex, string property)
    {
        // For example, world 2, map 5 and "Bolts" give the key Map_2_5_Bolts.
        return "Map_" + worldIndex + "_" + mapIndex + "_" + property;
    }

    public static int GetGameLaunchCount()
    {
        return PlayerPrefs.GetInt("LaunchCount", 0);
    }

    public static void SetGameLaunchCount(int count)
    {
        PlayerPrefs.SetInt("LaunchCount", count);
    }

    public static bool GetMusicState()
    {
        return GetBool("Music", true);
    }

    public static void SetMusicState(bool enabled)
    {
        SetBool("Music", enabled);
    }

    public static bool GetSFXState()
    {
        return GetBool("SFX", true);
    }

    public static void SetSFXState(bool enabled)
    {
        SetBool("SFX", enabled);
    }

    public static bool GetAdsTrackingState()
    {
        return GetBool("AdsTracking", true);
    }

    public static void SetAdsTrackingState(bool enabled)
    {
        SetBool("AdsTracking", enabled);
    }

    public static bool GetFlagStatus(string flag)
    {
        return GetBool("Flag_" + flag, false);
    }

    public static void SetFlagStatus(string flag, bool status)
    {
        SetBool("Flag_" + flag, status);
    }

    public static bool HintSeen(HintID id)
    {
        // The key uses the enum member name, for example Hint_WorldMap, so renaming a HintID
        // member makes its stored state read as unseen.
        return GetBool("Hint_" + id, false);
    }

    public static void SetHintSeen(HintID id)
    {
        SetBool("Hint_" + id, true);
    }

    public static int GetEventSum(string eventID, string subID)
    {
        return PlayerPrefs.GetInt("Event_" + eventID + "_" + subID, 0);
    }

    public static void IncreaseEventSum(string eventID, string subID, int amount)
    {
        // Read-modify-write of the stored sum; a negative amount lowers it.
        PlayerPrefs.SetInt("Event_" + eventID + "_" + subID, GetEventSum(eventID, subID) + amount);
    }

    public static string GetSelectedCharacter()
    {
        // Falls back to "profesor" when no character has been chosen.
        return PlayerPrefs.GetString("SelectedCharacter", "profesor");
    }

    public static void SetSelectedCharacter(string characterID)
    {
        PlayerPrefs.SetString("SelectedCharacter", characterID);
    }

    public static bool IsNPCUnlocked(string characterID)
    {
        return GetBool("NPC_" + characterID, false);
    }

    public static void SetNPCUnlocked(string characterID)
    {
        // Returning early for an already unlocked character means the flag write and the callback
        // happen only once per character.
        if (IsNPCUnlocked(characterID))
            return;

        SetBool("NPC_" + characterID, true);
        SetFlagStatus("NHU", true);

        if (OnNPCUnlocked != null)
            OnNPCUnlocked(characterID);
    }

    public static bool IsWorldUnlocked(int worldIndex)
    {
        return GetBool("World_" + worldIndex + "_Unlocked", false);
    }

    public static void SetWorldUnlocked(int worldIndex)
    {
        SetBool("World_" + worldIndex + "_Unlocked", true);
    }

    public static bool IsLevelUnlocked(int worldIndex, int mapIndex)
    {
        return GetBool(MapKey(worldIndex, mapIndex, "Unlocked"), false);
    }

    public static void SetLevelUnlocked(int worldIndex, int mapIndex)
    {
        SetBool(MapKey(worldIndex, mapIndex, "Unlocked"), true);
    }

    public static bool IsLevelFinished(int worldIndex, int mapIndex)
    {
        return GetBool(MapKey(worldIndex, mapIndex, "Finished"), false);
    }

    public static void SetLevelFinished(int worldIndex, int mapIndex)
    {
        SetBool(MapKey(worldIndex, mapIndex, "Finished"), true);
    }

    public static void GetCurrentMap(out int worldIndex, out int mapIndex)
    {
        // Both indices default to 0 when nothing has been saved.
        worldIndex = PlayerPrefs.GetInt("CurrentWorld", 0);
        mapIndex = PlayerPrefs.GetInt("CurrentMap", 0);
    }

    public static void SetCurrentMap(int worldIndex, int mapIndex)
    {
        PlayerPrefs.SetInt("CurrentWorld", worldIndex);
        PlayerPrefs.SetInt("CurrentMap", mapIndex);
    }

    public static bool WasMachineUsed(int worldIndex)
    {
        return GetBool("Machine_" + worldIndex, false);
    }

    public static void SetMachineUsed(int worldIndex)
    {
        SetBool("Machine_" + worldIndex, true);
    }

    public static int GetBoltsCount(int worldIndex, int mapIndex)
    {
        return PlayerPrefs.GetInt(MapKey(worldIndex, mapIndex, "Bolts"), 0);
    }

    public static void SetBoltsCount(int worldIndex, int mapIndex, int count)
    {
        // Keeps the larger of the new and stored counts, so a worse replay never lowers the
        // record: a stored 3 and a new 2 leave 3.
        PlayerPrefs.SetInt(MapKey(worldIndex, mapIndex, "Bolts"), Mathf.Max(count, GetBoltsCount(worldIndex, mapIndex)));
    }

    public static int GetVialCount(int worldIndex, int mapIndex)
    {
        return PlayerPrefs.GetInt(MapKey(worldIndex, mapIndex, "Vials"), 0);
    }

    public static void SetVialsCount(int worldIndex, int mapIndex, int count)
    {
        // Same max rule as the bolt count: the stored vial count never decreases.
        PlayerPrefs.SetInt(MapKey(worldIndex, mapIndex, "Vials"), Mathf.Max(count, GetVialCount(worldIndex, mapIndex)));
    }

    public static int GetTotalBoltsCount()
    {
        return PlayerPrefs.GetInt("TotalBolts", 0);
    }

    public static void SetTotalBoltsCount(int count)
    {
        // Unlike the vial total, changing the bolt total raises no callback.
        PlayerPrefs.SetInt("TotalBolts", count);
    }

    public static int GetTotalVialsCount()
    {
        return PlayerPrefs.GetInt("TotalVials", 0);
    }

    public static void SetTotalVialsCount(int count)
    {
        PlayerPrefs.SetInt("TotalVials", count);

        if (OnVialsCountChanged != null)
            OnVialsCountChanged(count);
    }

    public static void AddVials(int amount)
    {
        // Goes through SetTotalVialsCount so OnVialsCountChanged listeners see the new total; a
        // negative amount subtracts with no lower bound.
        SetTotalVialsCount(GetTotalVialsCount() + amount);
    }
}
