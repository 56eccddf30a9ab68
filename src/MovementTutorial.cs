/*
 * Interrupts play with the collect-vials hint after a growing number of player landings, freezing
 * movement until the hint's coordinator ends. It listens to landing, story win and scene-load
 * events only while enabled, and deactivates itself on a win or any scene load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MovementTutorial : MonoBehaviour
{
    [Header("References")]
    public GameObject content;

    public GameplayHint collectVialsHint;

    public GameObject finger;

    [Header("Settings")]
    public int movesToShowVialsHint = 2;

    /// <summary>
    /// Counts landings since the last hint; reset to zero each time the hint is shown.
    /// </summary>
    int timesLanded;
    
    IEnumerator WaitForCollectVialsHint()
    {
        Singleton<PlayerControler>.self.DisableMovement();

        collectVialsHint.Show();
        // Movement stays disabled until this completes, and then ResetMovement restores it.
        yield return collectVialsHint.GetCoordinator();

        print("finished hint coordinator");
        collectVialsHint.gameObject.SetActive(false);
        content.SetActive(false);
        Singleton<PlayerControler>.self.ResetMovement();
        finger.SetActive(false);
    }

    void OnPlayerLanded()
    {
        timesLanded++;

        // Because the count restarts at zero, this fires when the count equals the threshold; with
        // the default 2 the hint comes after 2 landings, then after 3 more, then 4.
        if(timesLanded % movesToShowVialsHint == 0)
        {
            content.SetActive(true);
            movesToShowVialsHint++;
            timesLanded = 0;

            StartCoroutine(WaitForCollectVialsHint());
        }
    }

    void OnWin()
    {
        gameObject.SetActive(false);
    }

    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;

        PlayerControler.OnLanded += OnPlayerLanded;
        GameModeBaseStory.OnWin += OnWin;
    }

    /// <summary>
    /// Unsubscribing matters because these are static events that would otherwise keep calling a
    /// disabled object.
    /// </summary>
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;

        PlayerControler.OnLanded -= OnPlayerLanded;
        GameModeBaseStory.OnWin -= OnWin;
    }
}
