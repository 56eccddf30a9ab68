/*
 * Drives the startup screen. It fades a white overlay out, runs world metadata caching and level
 * preloading as coroutines, and shows their combined progress on a bar while waiting up to
 * cloudWaitTimeout seconds for cloud data. On later launches it loads sceneToLoad in the
 * background, holding back activation until both actions finish. On the first launch it waits for
 * the actions and then loads the first story map directly. After GDRUtility's routine and a fade,
 * it allows the scene to activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Preloader : MonoBehaviour
{
    [Header("References")]
    public Image overlay;
    public Button playButton;
    public GameObject loadingIndicator;

    public GameObject playerModel;
    public UILoadingBar loadingBar;
    public UIOverlayFader overlayFader;
    public GameObject cloudSynchroInfo;

    [Header("Options")]
    public string sceneToLoad = "MainMenu";
    public string sceneToLoadFirst = "LevelLoader";
    public float overlayFadeTime = 0.3f;
    public float cloudWaitTimeout = 5f;

    bool finishedLoading = false;
    AsyncOperation loadingOperation;

    readonly CacheWorldMapMetadata cacheWorldMetadata = new CacheWorldMapMetadata();
    readonly LoadingAction levelPreloadingAction = LevelLoader.GetLoadingAction();

    void Start()
    {
        overlay.color = Color.white;

        GlobalCanvas.ShowWidgetsDistinct(null);

        StartCoroutine(Preloading());

        Sound.PlayRandomMusicFromGroup("Preloader", 0.5f);
    }

    IEnumerator OverlayFadeOut()
    {
        yield return new WaitForSeconds(0.2f);

        float time = 0f;

        while (time < overlayFadeTime)
        {
            // MoveTowards clamps time at overlayFadeTime, so the last frame sets the alpha to
            // exactly 0.
            time = Mathf.MoveTowards(time, overlayFadeTime, Time.deltaTime);
            overlay.color = new Color(1f, 1f, 1f, 1f - time / overlayFadeTime);

            yield return null;
        }
    }

    /// <summary>
    /// Multiplies the progresses, so the result never exceeds any one of them: 0.5 and 0.8 give
    /// 0.4, and the result reaches 1 only when every action does.
    /// </summary>
    float CalculateCachingActionsProgress(List<LoadingAction> actions)
    {
        float progress = 1f;

        foreach (var action in actions)
        {
            progress *= action.progress;
        }

        return progress;
    }

    bool AllActionsDone(List<LoadingAction> actions)
    {
        foreach (var action in actions)
        {
            if (!action.isDone) return false;
        }

        return true;
    }

    IEnumerator Preloading()
    {
        yield return new WaitForSeconds(0.2f);
        yield return OverlayFadeOut();

        playerModel.SetActive(true);

        StartCoroutine(cacheWorldMetadata.GetAction());
        StartCoroutine(levelPreloadingAction.GetAction());

        var loadingActions = new List<LoadingAction> { cacheWorldMetadata, levelPreloadingAction };

        float barValue = 0f;

        float timeoutTime = Time.time + cloudWaitTimeout;

        // The loop ends when cloud data is both initialized and synchronised, or when the timeout
        // passes. Meanwhile the bar is capped at half, so a product of 0.4 shows 0.2.
        while (timeoutTime > Time.time && (!PlayerData.cloudInitialized || !PlayerData.cloudSynchronised))
        {
            float value = 0.5f * CalculateCachingActionsProgress(loadingActions);

            loadingBar.SetValue(value);

            barValue = value;

            yield return null;
        }

        cloudSynchroInfo.SetActive(false);

        // A launch count of 0 or 1 counts as the first launch.
        bool firstLaunch = PlayerData.GetGameLaunchCount() <= 1;

        if (!firstLaunch)
        {
            loadingOperation = SceneManager.LoadSceneAsync(sceneToLoad);
            // With activation held back, Unity's async load stops at 0.9 progress, hence the 0.9
            // threshold and divisor below.
            loadingOperation.allowSceneActivation = false;

            while (loadingOperation.progress < 0.9f || !AllActionsDone(loadingActions))
            {
                // Scaled so that a load progress of 0.45 counts as half; Max keeps the bar from
                // dropping below the value shown during the cloud wait.
                float value = Mathf.Max(barValue, (loadingOperation.progress / 0.9f) * CalculateCachingActionsProgress(loadingActions));
                loadingBar.SetValue(value);
                yield return null;
            }
        }
        else
        {
            while (!AllActionsDone(loadingActions))
            {
                float value = CalculateCachingActionsProgress(loadingActions);
                loadingBar.SetValue(value);
                yield return null;
            }
        }
        
        loadingBar.SetValue(1f);

        yield return GDRUtility.GetGDRDialogRoutine();

        overlayFader.gameObject.SetActive(true);

        // Waits for half of the fader's duration plus half of its delay, so the next step starts
        // partway through the fade.
        yield return new WaitForSeconds(overlayFader.duration / 2f + overlayFader.delay / 2f);

        if (firstLaunch)
        {
            var firstLevel = GameModeBaseStoryWorldSettings.GetMapAssetName(0, 0);

            Singleton<GameManager>.self.LoadLevel(firstLevel, typeof(GameModeBaseStory));
        }

        finishedLoading = true;
        
        // Null on the first launch, when no background load was started.
        if (loadingOperation != null)
        {
            loadingOperation.allowSceneActivation = true;
        }
    }

    public void OnPlayButtonClicked()
    {
        // Clicks before loading completes are ignored; by that point Preloading has already
        // allowed activation.
        if (!finishedLoading) return;

        if (loadingOperation != null)
        {
            loadingOperation.allowSceneActivation = true;
        }
    }
}
