/*
 * Plays first-time hints and then mechanic tutorials in a fixed order for a level.
 * PlayerStartRoutine yields on the Coroutine returned by CheckTutorials, so the player waits until
 * every hint and tutorial has closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameModeBaseStoryTutorialManager : MonoBehaviour
{
    public List<GameMechanicTutorial> mechanicTutorials = new List<GameMechanicTutorial>();

    /// <summary>
    /// Should returned tutorial be played
    /// </summary>
    /// <returns></returns>
    private bool ShouldShowHint(HintID ID, int levelIndex)
    {
        switch (ID)
        {
            default:
                return false;
            case HintID.TapToGrab:
                // TapToGrab is shown only on the first level; CollectBolts only when any bolt is
                // in the scene.
                return levelIndex == 0;
            case HintID.CollectBolts:
                return FindObjectsOfType<CollectableBolt>().Length > 0;
        }
    }

    private Coroutine CheckTutorial(HintID ID, int levelIndex)
    {
        // Hints already seen are skipped. The base GameplayHint returns a null coordinator, so
        // nothing is awaited then.
        if (!PlayerData.HintSeen(ID) && ShouldShowHint(ID, levelIndex))
        {
            GameplayHint hint = Singleton<GameplayHintManager>.self.ShowHint(ID);
            return hint.GetCoordinator();
        }
        return null;
    }

    private IEnumerator TutorialChecker(int levelIndex)
    {
        HintID[] hints = new HintID[] { HintID.TapToGrab, HintID.CollectBolts };
        foreach (var hint in hints)
        {
            Coroutine routine = CheckTutorial(hint, levelIndex);
            if (routine != null)
                yield return routine;
            // Runs after each hint ID, whether or not that hint was shown.
            Singleton<GameplayHintManager>.self.HideAllHints();
        }

        foreach (GameMechanicTutorial tutorial in mechanicTutorials)
        {
            if (tutorial.ShouldShowForScene(Singleton<Scene>.self))
            {
                GameMechanicTutorial instance = tutorial.CreateInstance();
                // A destroyed Unity object compares equal to null, so this waits until the
                // tutorial instance destroys itself.
                while (instance != null)
                {
                    yield return null;
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Checks conditions for playing every hint and plays them (in order of Enum)
    /// </summary>
    /// <param name="levelIndex"></param>
    /// <returns></returns>
    public Coroutine CheckTutorials(int levelIndex)
    {
        return StartCoroutine(TutorialChecker(levelIndex));
    }
}
