/// <summary>
/// Runs the failed-level summary. Open fills the vials bar and the bolt icon, shows the shared HUD
/// widgets, rewires the restart and skip buttons, and then either offers a skip or shows progress
/// through the current world. The canvas group fades in each time the object is enabled. After
/// opening, the code tries a one-time laboratory tutorial first, then a periodic all-pack offer
/// panel, and shows an interstitial ad only if neither of those appeared.
/// </summary>
public class UISummaryScreenLooseStory : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("References")]
    public UIVialsBar vialsBar;
    public UnityEngine.GameObject boltNotCollected;
    public UnityEngine.GameObject boltCollected;

    public UnityEngine.GameObject skipLevelWidget;
    public UnityEngine.UI.Button restartButton;
    public UnityEngine.UI.Button skipLevelButton;

    public UnityEngine.CanvasGroup canvasGroup;
    public UIWorldProgressBar worldProgressBar;

    [UnityEngine.HeaderAttribute("Options")]
    public float fadeInDuration = 0.5f;
    public UnityEngine.AnimationCurve fadeEasing = UnityEngine.AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public Vector2INT showBuyAllStuffPopupRange = new Vector2INT(10, 15);

    /// <summary>
    /// Time advances by the frame delta clamped to the duration, so the last frame evaluates the
    /// curve at exactly 1. A duration of 0 or less skips the loop and leaves alpha unchanged.
    /// </summary>
    System.Collections.IEnumerator CanvasGroupFade(float duration) {
        float time = 0.0f;

        while (time < duration) {
            time = UnityEngine.Mathf.MoveTowards(time, duration, UnityEngine.Time.deltaTime);
            canvasGroup.alpha = fadeEasing.Evaluate(time/duration);
            yield return null;
        }
    }

    void OnEnable() {
        StartCoroutine(CanvasGroupFade(fadeInDuration));
    }
    
    /// <summary>
    /// Static, so the countdown carries over between openings and instances; -1 means no countdown
    /// has been drawn yet.
    /// </summary>
    static int nextBuyAllStuffPopup = -1;

    bool HandleBuyAllStuffPopup() {
        if (PlayerData.GetFlagStatus("ASU")) {
            return true;
        }
        
        if (nextBuyAllStuffPopup == -1) {
            // Random.Range with ints excludes the maximum, so the range 10 to 15 draws 10 to 14. A
            // draw of 10 opens the panel on the tenth call after it; that call returns false and
            // draws a new countdown.
            nextBuyAllStuffPopup = UnityEngine.Random.Range(showBuyAllStuffPopupRange.x, showBuyAllStuffPopupRange.y);
        } else {
            nextBuyAllStuffPopup--;
            if (nextBuyAllStuffPopup <= 0) {
                nextBuyAllStuffPopup = UnityEngine.Random.Range(showBuyAllStuffPopupRange.x, showBuyAllStuffPopupRange.y);
                GlobalCanvas.OpenPanel(UIPanelID.AllPack);
                return false;
            }
        }

        return true;
    }

    bool HandleLaboratoryButtonTutorial() {
        // Marks the hint as seen before showing the tutorial, so it appears at most once;
        // returning true suppresses the ad in Open.
        if (!PlayerData.HintSeen(HintID.NewCharacterAvialable) && PlayerData.GetFlagStatus("NHU")) {
            PlayerData.SetHintSeen(HintID.NewCharacterAvialable);
            Singleton<GlobalCanvas>.self.laboratoryButtonTutorial.gameObject.SetActive(true);
            return true;
        }

        return false;
    }

    public void Open(int levelIndex, int worldIndex, int currentBolts, int maxBolts, int currentVials, int maxVials, System.Action onRestartButtonClicked, System.Action onSkipLevelClicked) {
        gameObject.SetActive(true);
        vialsBar.SetValues(levelIndex, currentVials, maxVials);
        WorldData worldData = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[worldIndex];
        vialsBar.SetBackgroundSprite(worldData.vialsButtonSprite);
        // A level with no bolts hides both icons; otherwise any nonzero bolt count shows the
        // collected icon.
        if (maxBolts != 0) {
            boltNotCollected.SetActive(currentBolts == 0);
            boltCollected.SetActive(!(currentBolts == 0));
        }
        else {
            boltNotCollected.SetActive(false);
            boltCollected.SetActive(false);
        }

        GlobalCanvas.ShowWidgetsDistinct(new UIWidgetID[] { UIWidgetID.ReturnToMapButton, UIWidgetID.LaboratoryButton, UIWidgetID.Bolts, UIWidgetID.Vials });

        // Listeners are cleared first, so reopening the screen does not pile up callbacks from
        // earlier opens.
        restartButton.onClick.RemoveAllListeners();
        if (onRestartButtonClicked != null) {
            restartButton.onClick.AddListener(() => {
                onRestartButtonClicked();
            });
        }

        skipLevelButton.onClick.RemoveAllListeners();
        skipLevelWidget.SetActive(onSkipLevelClicked != null);
        worldProgressBar.gameObject.SetActive(onSkipLevelClicked == null);
        if (onSkipLevelClicked != null) {
            skipLevelButton.onClick.AddListener(() => {
                onSkipLevelClicked();
            });
        }

        Sound.PlayRandomMusicFromGroup("SummaryLoose", 1.0f);

        if (onSkipLevelClicked == null) {
            int currentLevel = levelIndex;
            // Turns the global level index into an index within the world by subtracting each
            // earlier world's map count. With worlds of 20 and 25 maps, levelIndex 27 in world 1
            // gives 7, and the bar receives 7 / 25 = 0.28 for both values.
            for (int i = 0; i < worldIndex; i++) {
                currentLevel -= ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[i].GetMapAssets().Count;
            }
            int worldMaxLevels = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[worldIndex].GetMapAssets().Count;
            worldProgressBar.Initialize(((float)currentLevel) / worldMaxLevels, ((float)currentLevel) / worldMaxLevels, worldIndex + 1, worldIndex + 2);
        }

        // The interstitial appears only when no tutorial was shown and no offer panel opened; its
        // callback plays the summary music again.
        if (!HandleLaboratoryButtonTutorial() && HandleBuyAllStuffPopup()) {
            AdsManager.ShowInterstitial(() => {
                Sound.PlayRandomMusicFromGroup("SummaryLoose", 1.0f);
            });
        }
    }
}
