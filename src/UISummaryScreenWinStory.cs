/// <summary>
/// Drives the level-won summary screen. Open clears leftover props, restarts the stamp animation,
/// activates the object for the chosen State, binds every button group to the callbacks in OpenData
/// and starts Coordinator. Coordinator first lowers the HUD vial and bolt counters by the amounts
/// just earned. It then launches one flying prop per vial and then one per bolt, and each arrival
/// moves its counter back toward the true total. Unless the not-enough-bolts object is active, it
/// then shows progress through the world. Both OnDisable and the end of Coordinator reset the
/// offsets to 0.
/// </summary>
public class UISummaryScreenWinStory : UIWidget {
    [UnityEngine.HeaderAttribute("References")]
    public UnityEngine.GameObject stateNormalObject;
    public UnityEngine.GameObject stateNotEnoughBoltsObject;
    public UnityEngine.GameObject stateWarpTonExtWorldObject;

    /// <summary>
    /// Selects which of the three state objects SetState activates; only one of them is active at a
    /// time.
    /// </summary>
    public enum State {
        Normal,
        NotEnoughBolts,
        WarpToNextWorld
    }

    /// <summary>
    /// Passed to Open. A null callback leaves its buttons with no listeners, and a
    /// boltsRequiredForNextWorld of 0 leaves the info text unchanged.
    /// </summary>
    public class OpenData {
        public State state;
        public int levelIndex;
        public int bolts;
        public int vials;
        public int boltsRequiredForNextWorld;
        public bool isLastWorldLevel;
        public int worldIndex;
        public int worldMapIndex;
        public System.Action onNextLevelButtonClicked;
        public System.Action onRestartButtonClicked;
        public System.Action onWarpToNextWorldButtonClicked;
        public System.Action onMapButtonClicked;
    }

    public UnityEngine.UI.Button[] restartButtons;
    public UnityEngine.UI.Button[] nextLevelButtons;
    public UnityEngine.UI.Button[] warpToNextWorldButtons;
    public UnityEngine.UI.Button[] mapButtons;
    public UnityEngine.GameObject worldReadyRestartButton;
    public UnityEngine.GameObject worldReadyNextLevelButton;
    public UIWorldProgressBar worldProgressBar;
    public UnityEngine.UI.Text levelNameText;
    public UnityEngine.UI.Button restartButton;
    public UnityEngine.UI.Button nextLevelButton;
    public UnityEngine.UI.Button backToMapButton;

    public UnityEngine.Transform propsContainer;
    public UnityEngine.Transform propSpawnAnchor;
    public ImageProp propVialPrefab;
    public ImageProp propBoltPrefab;
    public Spine.Unity.SkeletonGraphic playerModel;
    public Spine.Unity.SkeletonGraphic stamp;
    public MultiTextLabel needMoreBoltsInfo;
    public SpineGraphicAnimator modelAnimator;
    public UnityEngine.CanvasGroup canvasGroup;

    [UnityEngine.HeaderAttribute("Options")]
    public float spawnPropInterval = 0.25f;
    public float fadeInDuration = 0.5f;
    public UnityEngine.AnimationCurve fadeEasing = UnityEngine.AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    bool inTransition;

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

    ImageProp CreateImageProp(ImageProp prefab) {
        // SetParent with worldPositionStays false keeps the prefab's local layout under the
        // container, and the world position is then overwritten so that every prop starts on the
        // spawn anchor.
        ImageProp newProp = UnityEngine.Object.Instantiate<ImageProp>(prefab);
        newProp.transform.SetParent(propsContainer, false);
        newProp.transform.position = propSpawnAnchor.position;

        return newProp;
    }

    UnityEngine.Vector3 GetViewportPosition(UnityEngine.RectTransform widget, UnityEngine.RectTransform root) {
        // Moves the widget's position into root's local space and shifts it by half the root size.
        // For a root 1000 by 500 pivoted at its centre, a widget at local (250, -125) becomes
        // (750, 125), which gives (0.75, 0.25).
        UnityEngine.Vector3 localSpacePosition = root.InverseTransformPoint(widget.position);
        UnityEngine.Vector3 halfSize = root.sizeDelta / 2.0f;
        localSpacePosition += halfSize;
        return new UnityEngine.Vector3(localSpacePosition.x / root.sizeDelta.x, localSpacePosition.y / root.sizeDelta.y);
    }

    System.Collections.IEnumerator Coordinator(OpenData data) {
        int bolts = data.bolts;
        int vials = data.vials;

        worldProgressBar.gameObject.SetActive(false);

        UIVialsCounterWidget vialsWidget = GlobalCanvas.GetWidget<UIVialsCounterWidget>(UIWidgetID.Vials);
        UIBoltsCounterWidget boltsWidget = GlobalCanvas.GetWidget<UIBoltsCounterWidget>(UIWidgetID.Bolts);
        // Negative offsets make the counters show the total minus what was just earned: a vial
        // total of 12 with 3 earned reads 9 until the props land.
        vialsWidget.SetOffset(-vials);
        boltsWidget.SetOffset(-bolts);

        yield return new UnityEngine.WaitForSeconds(0.5f);
        UnityEngine.RectTransform widgetsRoot = vialsWidget.GetRootRectTransfrom();
        UnityEngine.Vector3 vialsViewportPosition = vialsWidget.GetViewportPosition();
        UnityEngine.Vector3 vialsTargetPosition = ViewportToRootLocalPosition(vialsViewportPosition);

        UnityEngine.Vector3 boltsViewportPosition = boltsWidget.GetViewportPosition();
        UnityEngine.Vector3 boltsTargetPosition = ViewportToRootLocalPosition(boltsViewportPosition);

        for (int i = 1; i <= vials; i++) {
            ImageProp prop = CreateImageProp(propVialPrefab);
            Sound.PlaySFXRandomFromGroup("SummaryItemSpawned");
            // A for loop's variable is shared by every iteration, so each callback captures its
            // own copy instead of the final value.
            int closureIndex = i;
            prop.MoveToTarget(prop.rectTransform.anchoredPosition, vialsTargetPosition, () => {
                // With 3 vials, props 1, 2 and 3 set the offset to -2, -1 and 0 as they arrive.
                int newVialsOffset = -(vials - closureIndex);
                vialsWidget.SetOffset(newVialsOffset);
                vialsWidget.PlayPopAnimation();
                Sound.PlaySFXRandomFromGroup("VialCollected");

                UnityEngine.Object.Destroy(prop.gameObject);
            });

            // Spawns are spaced by spawnPropInterval, and every vial prop is launched before the
            // first bolt prop.
            yield return new UnityEngine.WaitForSeconds(spawnPropInterval);
        }

        for (int i = 1; i <= bolts; i++) {
            ImageProp prop = CreateImageProp(propBoltPrefab);

            int closureIndex = i;
            Sound.PlaySFXRandomFromGroup("SummaryItemSpawned");
            prop.MoveToTarget(prop.rectTransform.anchoredPosition, boltsTargetPosition, () => {
                int newBoltsoffset = -(bolts - closureIndex);
                boltsWidget.SetOffset(newBoltsoffset);
                boltsWidget.PlayPopAnimation();
                Sound.PlaySFXRandomFromGroup("ItemCollected");

                UnityEngine.Object.Destroy(prop.gameObject);
            });

            yield return new UnityEngine.WaitForSeconds(spawnPropInterval);
        }

        // With a world of 20 maps and worldMapIndex 4, the bar receives 5 / 20 = 0.25 and 4 / 20 =
        // 0.2; in the not-enough-bolts state the bar stays hidden.
        if (!stateNotEnoughBoltsObject.activeInHierarchy) {
            worldProgressBar.gameObject.SetActive(true);
            int worldMaxLevels = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[data.worldIndex].GetMapAssets().Count;
            worldProgressBar.Initialize(((float)(data.worldMapIndex+1)) / worldMaxLevels, ((float)data.worldMapIndex) / worldMaxLevels, data.worldIndex + 1, data.worldIndex + 2);
            yield return new UnityEngine.WaitForSeconds(1.0f);
        }

        // Puts both counters back to the true totals once the sequence has run.
        vialsWidget.SetOffset(0);
        boltsWidget.SetOffset(0);
    }

    void ClearProps() {
        ObjectUtility.ClearTransform(propsContainer);
    }

    void OnDisable() {
        // Resets the offsets here too, so closing the screen before Coordinator ends does not
        // leave the HUD counters lowered.
        UIVialsCounterWidget vialsWidget = GlobalCanvas.GetWidget<UIVialsCounterWidget>(UIWidgetID.Vials);
        UIBoltsCounterWidget boltsWidget = GlobalCanvas.GetWidget<UIBoltsCounterWidget>(UIWidgetID.Bolts);
        vialsWidget.SetOffset(0);
        boltsWidget.SetOffset(0);
    }
    
    System.Collections.IEnumerator DelayedStampSound(float delay) {
        yield return new UnityEngine.WaitForSeconds(delay);
        Sound.PlaySFXRandomFromGroup("SummaryStampHit");
    }

    System.Collections.IEnumerator OnNextLevelClickedRoutine(System.Action action = null) {
        modelAnimator.PlayAnimation("teleport", 0, false);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        if (action != null) {
            action();
        }
    }

    void DisableButtons() {
        nextLevelButton.interactable = false;
        backToMapButton.interactable = false;
        restartButton.interactable = false;
    }

    void SetState(State state, bool isWorldLastLevel) {
        stateNormalObject.SetActive(state == State.Normal);
        stateNotEnoughBoltsObject.SetActive(state == State.NotEnoughBolts);
        stateWarpTonExtWorldObject.SetActive(state == State.WarpToNextWorld);

        if (state == State.WarpToNextWorld) {
            if (isWorldLastLevel) {
                // On the world's last level the next-level button is hidden, so the restart button
                // is centred at x 0; otherwise it sits at x -255 beside that button.
                UnityEngine.Vector3 position = worldReadyRestartButton.transform.localPosition;
                position.x = 0f;
                worldReadyRestartButton.transform.localPosition = position;
            }
            else {
                UnityEngine.Vector3 position = worldReadyRestartButton.transform.localPosition;
                position.x = -255f;
                worldReadyRestartButton.transform.localPosition = position;
            }
            worldReadyNextLevelButton.SetActive(!isWorldLastLevel);
        }

        if (state == State.Normal || state == State.WarpToNextWorld) {
            GlobalCanvas.ShowWidgetsDistinct(new UIWidgetID[] { UIWidgetID.ReturnToMapButton, UIWidgetID.LaboratoryButton, UIWidgetID.Bolts, UIWidgetID.Vials });
        }
        else if (state == State.NotEnoughBolts) {
            // This state also hides the world progress bar and leaves the return-to-map button out
            // of the HUD widgets it shows.
            worldProgressBar.gameObject.SetActive(false);
            GlobalCanvas.ShowWidgetsDistinct(new UIWidgetID[] { UIWidgetID.LaboratoryButton, UIWidgetID.Bolts, UIWidgetID.Vials });
        }
    }

    void SetButtonsListeners(System.Action action, params UnityEngine.UI.Button[] buttons) {
        foreach (UnityEngine.UI.Button button in buttons) {
            // Each button is cleared first, so repeated Open calls replace callbacks rather than
            // adding to them.
            button.onClick.RemoveAllListeners();
            if (action != null) {
                button.onClick.AddListener(() => {
                    action();
                });
            }
        }
    }

    void InitializeCharacterAnimations() {
        // Clears the track and returns the skeleton to its setup pose before restarting the
        // non-looping animation. Update(0) and LateUpdate then apply the first frame at once, so
        // the stamp is not drawn in the pose left by the previous opening.
        stamp.Initialize(false);
        stamp.AnimationState.ClearTrack(0);
        stamp.Skeleton.SetToSetupPose();
        stamp.AnimationState.SetAnimation(0, "animation", false);
        stamp.Update(0);
        stamp.LateUpdate();
    }

    void HandleLaboratoryButtonTutorial() {
        // The same one-time tutorial check as on the failed-level screen, but here nothing depends
        // on its result.
        if (!PlayerData.HintSeen(HintID.NewCharacterAvialable) && PlayerData.GetFlagStatus("NHU")) {
            PlayerData.SetHintSeen(HintID.NewCharacterAvialable);
            Singleton<GlobalCanvas>.self.laboratoryButtonTutorial.gameObject.SetActive(true);
        }
    }

    public void Open(OpenData data) {
        inTransition = false;
        gameObject.SetActive(true);
        levelNameText.text = data.levelIndex.ToString();
        // Props left over from the previous opening are destroyed before new ones spawn.
        ClearProps();

        InitializeCharacterAnimations();

        StartCoroutine(DelayedStampSound(0.2f));
        Sound.PlayRandomMusicFromGroup("SummaryWin", 1.0f);

        SetState(data.state, data.isLastWorldLevel);
        SetButtonsListeners(data.onNextLevelButtonClicked, nextLevelButtons);
        SetButtonsListeners(data.onRestartButtonClicked, restartButtons);
        SetButtonsListeners(data.onWarpToNextWorldButtonClicked, warpToNextWorldButtons);
        SetButtonsListeners(data.onMapButtonClicked, mapButtons);

        if (data.boltsRequiredForNextWorld != 0) {
            needMoreBoltsInfo.SetText(data.boltsRequiredForNextWorld);
        }

        StartCoroutine(Coordinator(data));

        HandleLaboratoryButtonTutorial();
    }
}
