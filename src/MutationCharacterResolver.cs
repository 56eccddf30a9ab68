/*
 * Maps pairs of character IDs to an outcome character. Each MutationEntry lists the models that
 * may combine and the resulting model. The resolver scans the entries in list order, both to list
 * possible partners for a character and to find the outcome of a pair.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MutationEntry
{
    public List<PlayerModel> models;
    public PlayerModel outcome;

    public bool IsValidCombination(string id1, string id2)
    {
        // Order of the IDs does not matter, and equal IDs pass when that model is listed; the
        // second test relies on Unity's implicit object-to-bool conversion.
        return models.Find(x => x.characterID == id1) != null &&
               models.Find(x => x.characterID == id2);
    }

    public bool UsesCharacter(string characterID)
    {
        return models.Find(x => x.characterID == characterID);
    }

    public List<string> GetAllCharactersBut(string characterID)
    {
        List<string> result = new List<string>();
        foreach (var model in models)
        {
            if (model.characterID != characterID)
            {
                result.Add(model.characterID);
            }
        }
        return result;
    }
}

public class MutationCharacterResolver : Singleton<MutationCharacterResolver>
{
    [Header("Options")]
    public int mutationConst = 10;

    [Header("Entries")]
    public List<MutationEntry> mutations = new List<MutationEntry>();

    /// <summary>
    /// Returns list of possible mutations for given character ID
    /// </summary>
    /// <param name="characterID"></param>
    /// <returns></returns>
    public static List<string> GetPossibleMutations(string characterID)
    {
        // Partners come only from entries whose outcome is still locked; an ID appearing in
        // several such entries is added once per entry.
        List<string> mutations = new List<string>();
        foreach (var mutation in Singleton<MutationCharacterResolver>.self.mutations)
        {
            if (mutation.UsesCharacter(characterID) && !PlayerData.IsNPCUnlocked(mutation.outcome.characterID))
            {
                mutations.AddRange(mutation.GetAllCharactersBut(characterID));
            }
        }
        return mutations;
    }

    /// <summary>
    /// Returns ID of character resulting from mutation between two charactyers by their IDs
    /// </summary>
    /// <param name="character1ID"></param>
    /// <param name="character2ID"></param>
    /// <returns></returns>
    public static string ResolveMutationOutcome(string character1ID, string character2ID)
    {
        // Null or empty IDs give null before any entry is checked.
        if (string.IsNullOrEmpty(character1ID) ||
            string.IsNullOrEmpty(character2ID))
        {
            return null;
        }

        // The first entry in list order that matches decides the outcome; null means no entry
        // matches.
        foreach (var mutationEntry in Singleton<MutationCharacterResolver>.self.mutations)
        {
            if (mutationEntry.IsValidCombination(character1ID, character2ID))
            {
                return mutationEntry.outcome.characterID;
            }
        }
        return null;
    }
}
