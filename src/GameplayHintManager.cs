/*
 * Singleton that looks up hints by ID and shows or hides them. It turns the shared content object
 * on with a shown hint and off when all hints are hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameplayHintManager : Singleton<GameplayHintManager>
{
    public GameObject content;
    public List<GameplayHint> hints = new List<GameplayHint>();

    GameplayHint FindHint(HintID ID)
    {
        // Matches case-insensitively on the end of the hint's object name, so an object named
        // "HintFoo" is found for an ID named Foo; when several names share the suffix, the first
        // in the list wins.
        return hints.Find(x => x.name.ToLower().EndsWith(ID.ToString().ToLower()));
    }

    public GameplayHint ShowHint(HintID ID)
    {
        GameplayHint hint = FindHint(ID);

        if (hint != null)
        {
            content.SetActive(true);
            hint.Show();

            return hint;
        }
        else
        {
            // An unknown ID leaves content untouched and returns null, so callers must check the
            // result.
            return null;
        }
    }

    public void HideAllHints()
    {
        foreach (var hint in hints)
        {
            hint.gameObject.SetActive(false);
        }

        content.SetActive(false);
    }
}
