public class UIGameOverlayStory : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("References")]
    public UIBoltGameplayWidget boltsWidget;
    public UIProgressVial vialProgressBar;
    public UICurrentLevelBoard levelBoard;
    public UILabel levelNameLabel;

    public void SetLevelName(string name) {
        levelBoard.SetText(name);
        levelNameLabel.SetText("LVL " + name);
    }

    public void InitializeLevelNameBoard(string levelName, UnityEngine.Sprite boardSprite) {
        SetLevelName(levelName);
    }

    public void PlayBoltCollectedAnimation(UnityEngine.Vector3 position) {
        boltsWidget.PlayCollectedAnimation(position, null);
    }

    public void InitializeVialProgressBar(int maxVials) {
        vialProgressBar.SetDivisionsNumber(maxVials);
    }

    public void SetVialsCount(int current, int max) {
        vialProgressBar.SetValue(current, max);
    }
}

public class UIMapWidget : UIWidget {
    [UnityEngine.HeaderAttribute("References")]
    public UnityEngine.GameObject backgroundLocked;
    public UnityEngine.GameObject backgroundUnlocked;
    public UnityEngine.GameObject levelNumber;
    public UnityEngine.UI.Text levelNumberText;
    public UnityEngine.GameObject boltCollected;
    public UnityEngine.GameObject boltNotCollected;
    public UnityEngine.GameObject padlock;
    public UnityEngine.GameObject connectionLine;
    public UnityEngine.GameObject connectionLineBonusMap;
    public UnityEngine.Transform vialsContainer;
    public UnityEngine.Transform mapSelectedPinpoint;
    public UnityEngine.UI.Button button;
    public UnityEngine.UI.Image[] vials;
    public UnityEngine.RectTransform content;
    public Spine.Unity.SkeletonGraphic characterToRescue;
    
    void Awake() {
        InitializeWidgets();
        if (gameObject.name != "Map01") {
            SetStateLocked();
        } else {
            SetStateUnlocked();
        }
    }

    public UnityEngine.Vector3 GetCharacterPinPointPosition() {
        return mapSelectedPinpoint.position;
    }
    
    private int GetMapIndex() {
        int mapIndex = transform.GetSiblingIndex() + 1;
        UnityEngine.Transform prevParent = transform.parent.parent;
        mapIndex += (prevParent.parent.childCount - (prevParent.GetSiblingIndex() + 1)) * transform.parent.childCount;
        return mapIndex;
    }

    void InitializeWidgets() {
        connectionLine.SetActive(false);
        connectionLineBonusMap.SetActive(false);
        boltCollected.SetActive(false);
        boltNotCollected.SetActive(false);
        characterToRescue.gameObject.SetActive(false);
        levelNumberText.text = GetMapIndex().ToString();
    }

    void SetObjectsState(bool unlocked) {
        backgroundLocked.SetActive(!unlocked);
        backgroundUnlocked.SetActive(unlocked);
        levelNumber.SetActive(unlocked);
        padlock.SetActive(!unlocked);
        vialsContainer.gameObject.SetActive(unlocked);
    }

    public void SetStateLocked() {
        SetObjectsState(false);
    }

    public void SetStateUnlocked() {
        SetObjectsState(true);
    }

    public void SetConnectionStatus(bool active) {
        if (transform.GetSiblingIndex() >= transform.parent.childCount - 1) {
            active = false;
        }
        
        connectionLine.SetActive(active);
    }

    public void SetVialCount(int count) {
        for (int i = 0; i < vials.Length; i++) {
            vials[i].color = (i < count) ? UnityEngine.Color.white : new UnityEngine.Color(1.0f, 1.0f, 1.0f, 0.2f);
        }
    }

    public void SetMaxVialCount(int count) {
        for (int i = 0; i < vials.Length; i++) {
            vials[i].gameObject.SetActive(i < count);
        }

        UnityEngine.Vector2 newSize = content.sizeDelta;
        float newWidth = 130 + count * 110;

        switch (count) {
            case 1:
                newWidth = 140.0f;
                break;

            case 2:
                newWidth = 280.0f;
                break;

            case 3:
                newWidth = 390.0f;
                break;

            case 4:
                newWidth = 500.0f;
                break;
        }

        newSize.x = newWidth;

        content.sizeDelta = newSize;
    }

    public void SetBoltState(BoltIconState state) {
        switch (state) {
            case BoltIconState.Disabled:
                boltCollected.SetActive(false);
                boltNotCollected.SetActive(false);
                break;
            case BoltIconState.Collected:
                boltCollected.SetActive(true);
                boltNotCollected.SetActive(false);
                break;
            case BoltIconState.NotCollected:
                boltCollected.SetActive(false);
                boltNotCollected.SetActive(true);
                break;
        }
    }

    public void SetRescueableCharacter(string characterID, Spine.Unity.SkeletonDataAsset dataAsset) {
        SpineUtility.SetSkinWithDataAsset(characterToRescue, dataAsset, characterID);
        characterToRescue.AnimationState.SetAnimation(0, "zwiazanie", true);
    }

    public void SetRescueableCharacterState(bool active) {
        characterToRescue.gameObject.SetActive(active);
    }
}

[UnityEngine.ExecuteInEditMode]
public class UIMatchCombinedChildrenSize : UnityEngine.MonoBehaviour {
    public UnityEngine.RectOffset padding;
    public float spacing;
    
    [UnityEngine.HeaderAttribute("Settings")]
    public bool updateWidth = true;
    public bool updateHeight = true;

    public UnityEngine.RectTransform rectTransform {
        get {
            return (UnityEngine.RectTransform)transform;
        }
    }
    
    public UnityEngine.Vector2 GetCombinedChildrenSize() {
        UnityEngine.Vector2 size = UnityEngine.Vector2.zero;
        for (int i = 0; i < transform.childCount; i++) {
            UnityEngine.RectTransform childRect = transform.GetChild(i) as UnityEngine.RectTransform;
            size += childRect.sizeDelta;
        }

        return size;
    }
   
    public void UpdateSize() {
        UnityEngine.Vector2 combinedSize = GetCombinedChildrenSize();

        UnityEngine.Vector2 newSize = rectTransform.sizeDelta;

        if (updateWidth) {
            newSize.x = combinedSize.x + (padding.left + padding.right) + transform.childCount * spacing;
        }

        if (updateHeight) {
            newSize.y = combinedSize.y + (padding.top + padding.bottom);
        }
        
        rectTransform.sizeDelta = newSize;
    }

    void Update() {
        UpdateSize();
    }
}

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
    
    static int nextBuyAllStuffPopup = -1;

    bool HandleBuyAllStuffPopup() {
        if (PlayerData.GetFlagStatus("ASU")) {
            return true;
        }
        
        if (nextBuyAllStuffPopup == -1) {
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
        if (maxBolts != 0) {
            boltNotCollected.SetActive(currentBolts == 0);
            boltCollected.SetActive(!(currentBolts == 0));
        }
        else {
            boltNotCollected.SetActive(false);
            boltCollected.SetActive(false);
        }

        GlobalCanvas.ShowWidgetsDistinct(new UIWidgetID[] { UIWidgetID.ReturnToMapButton, UIWidgetID.LaboratoryButton, UIWidgetID.Bolts, UIWidgetID.Vials });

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
            for (int i = 0; i < worldIndex; i++) {
                currentLevel -= ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[i].GetMapAssets().Count;
            }
            int worldMaxLevels = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[worldIndex].GetMapAssets().Count;
            worldProgressBar.Initialize(((float)currentLevel) / worldMaxLevels, ((float)currentLevel) / worldMaxLevels, worldIndex + 1, worldIndex + 2);
        }

        if (!HandleLaboratoryButtonTutorial() && HandleBuyAllStuffPopup()) {
            AdsManager.ShowInterstitial(() => {
                Sound.PlayRandomMusicFromGroup("SummaryLoose", 1.0f);
            });
        }
    }
}

public class UISummaryScreenWinStory : UIWidget {
    [UnityEngine.HeaderAttribute("References")]
    public UnityEngine.GameObject stateNormalObject;
    public UnityEngine.GameObject stateNotEnoughBoltsObject;
    public UnityEngine.GameObject stateWarpTonExtWorldObject;

    public enum State {
        Normal,
        NotEnoughBolts,
        WarpToNextWorld
    }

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
        ImageProp newProp = UnityEngine.Object.Instantiate<ImageProp>(prefab);
        newProp.transform.SetParent(propsContainer, false);
        newProp.transform.position = propSpawnAnchor.position;

        return newProp;
    }

    UnityEngine.Vector3 GetViewportPosition(UnityEngine.RectTransform widget, UnityEngine.RectTransform root) {
        UnityEngine.Vector3 localSpacePosition = root.InverseTransformPoint(widget.position);
        UnityEngine.Vector3 temp = root.sizeDelta / 2.0f;
        localSpacePosition += temp;
        return new UnityEngine.Vector3(localSpacePosition.x / root.sizeDelta.x, localSpacePosition.y / root.sizeDelta.y);
    }

    System.Collections.IEnumerator Coordinator(OpenData data) {
        int bolts = data.bolts;
        int vials = data.vials;

        worldProgressBar.gameObject.SetActive(false);

        UIVialsCounterWidget vialsWidget = GlobalCanvas.GetWidget<UIVialsCounterWidget>(UIWidgetID.Vials);
        UIBoltsCounterWidget boltsWidget = GlobalCanvas.GetWidget<UIBoltsCounterWidget>(UIWidgetID.Bolts);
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
            int closureIndex = i;
            prop.MoveToTarget(prop.rectTransform.anchoredPosition, vialsTargetPosition, () => {
                int newVialsOffset = -(vials - closureIndex);
                vialsWidget.SetOffset(newVialsOffset);
                vialsWidget.PlayPopAnimation();
                Sound.PlaySFXRandomFromGroup("VialCollected");

                UnityEngine.Object.Destroy(prop.gameObject);
            });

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

        if (!stateNotEnoughBoltsObject.activeInHierarchy) {
            worldProgressBar.gameObject.SetActive(true);
            int worldMaxLevels = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[data.worldIndex].GetMapAssets().Count;
            worldProgressBar.Initialize(((float)(data.worldMapIndex+1)) / worldMaxLevels, ((float)data.worldMapIndex) / worldMaxLevels, data.worldIndex + 1, data.worldIndex + 2);
            yield return new UnityEngine.WaitForSeconds(1.0f);
        }

        vialsWidget.SetOffset(0);
        boltsWidget.SetOffset(0);
    }

    void ClearProps() {
        ObjectUtility.ClearTransform(propsContainer);
    }

    void OnDisable() {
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
            worldProgressBar.gameObject.SetActive(false);
            GlobalCanvas.ShowWidgetsDistinct(new UIWidgetID[] { UIWidgetID.LaboratoryButton, UIWidgetID.Bolts, UIWidgetID.Vials });
        }
    }

    void SetButtonsListeners(System.Action action, params UnityEngine.UI.Button[] buttons) {
        foreach (UnityEngine.UI.Button button in buttons) {
            button.onClick.RemoveAllListeners();
            if (action != null) {
                button.onClick.AddListener(() => {
                    action();
                });
            }
        }
    }

    void InitializeCharacterAnimations() {
        stamp.Initialize(false);
        stamp.AnimationState.ClearTrack(0);
        stamp.Skeleton.SetToSetupPose();
        stamp.AnimationState.SetAnimation(0, "animation", false);
        stamp.Update(0);
        stamp.LateUpdate();
    }

    void HandleLaboratoryButtonTutorial() {
        if (!PlayerData.HintSeen(HintID.NewCharacterAvialable) && PlayerData.GetFlagStatus("NHU")) {
            PlayerData.SetHintSeen(HintID.NewCharacterAvialable);
            Singleton<GlobalCanvas>.self.laboratoryButtonTutorial.gameObject.SetActive(true);
        }
    }

    public void Open(OpenData data) {
        inTransition = false;
        gameObject.SetActive(true);
        levelNameText.text = data.levelIndex.ToString();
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

public class UIVialsBar : UIWidget {
    [UnityEngine.HeaderAttribute("References")]
    public UnityEngine.UI.Text levelNumberText;
    public UnityEngine.UI.Text valueText;
    public UnityEngine.UI.Image[] vials;
    public UnityEngine.UI.Image backgroundImage;
    
    public float baseBarLength = 550f;
    public float lengthPerVial = 75f;
    public UnityEngine.Color vialInactiveColor = new UnityEngine.Color(1f, 1f, 1f, 0.2f);

    public void SetBackgroundSprite(UnityEngine.Sprite sprite) {
        backgroundImage.sprite = sprite;
    }

    public void SetValues(int levelIndex, int vialsCurrent, int vialsMax) {
        levelNumberText.text = levelIndex.ToString();

        for (int i = 0; i < vials.Length; i++) {
            vials[i].color = (i < vialsCurrent) ? UnityEngine.Color.white : vialInactiveColor;
            vials[i].gameObject.SetActive(i < vialsMax);
        }

        valueText.text = string.Format("{0}/{1}", vialsCurrent, vialsMax);

        UnityEngine.Vector2 sizeDelta = rectTransform.sizeDelta;
        sizeDelta.x = baseBarLength + (vialsMax - 1) * lengthPerVial;
        rectTransform.sizeDelta = sizeDelta;
    }
}

public class UIVialsCounterWidget : UILabel {
    int offset = 0;
    UnityEngine.Coroutine popRoutine = null;

    void OnEnable() {
        PlayerData.OnVialsCountChanged += SetVialsCount;
        
        Initialize();
    }
    
    void OnDisable() {
        PlayerData.OnVialsCountChanged -= SetVialsCount;
    }

    void SetVialsCount(int count) {
        SetText(count + offset);
    }

	public override void Initialize() {
        SetVialsCount(PlayerData.GetTotalVialsCount());
	}

    public void SetOffset(int offset) {
        this.offset = offset;
        Initialize();
    }
    
    System.Collections.IEnumerator PopAnimation(UnityEngine.Vector3 startScale, UnityEngine.Vector3 endScale) {
        float time;
        float duration = 0.1f;
        
        time = 0f;
        while (time < duration) {
            time = UnityEngine.Mathf.MoveTowards(time, duration, UnityEngine.Time.unscaledDeltaTime);
            transform.localScale = UnityEngine.Vector3.Lerp(startScale, endScale, (time / duration));
            yield return null;
        }

        time = 0f;
        while (time < duration) {
            time = UnityEngine.Mathf.MoveTowards(time, duration, UnityEngine.Time.unscaledDeltaTime);
            transform.localScale = UnityEngine.Vector3.Lerp(endScale, startScale, (time / duration));
            yield return null;
        }
    }
    
    public void PlayPopAnimation() {
        if (popRoutine != null) {
            StopCoroutine(popRoutine);
        }

        popRoutine = StartCoroutine(PopAnimation(UnityEngine.Vector3.one, UnityEngine.Vector3.one * 1.25f));
    }
}

public class UIWorldMap : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("References")]
    public BoundedCameraControler cameraControler;
    public UnityEngine.GameObject worldMapTutorial;
    
    [UnityEngine.HeaderAttribute("Settings")]
    public int entriesToShowBuyAllWorlds = 4;
    public int reuqiredEntriesIncrease = 2;

    static int totalEntries = 0;

    void HandleBuyAllWorldsPopup() {
        if (PlayerData.GetFlagStatus("AWU")) {
            return;
        }

        totalEntries += 1;
        if (totalEntries > entriesToShowBuyAllWorlds) {
            totalEntries = 0;
            entriesToShowBuyAllWorlds += reuqiredEntriesIncrease;
            GlobalCanvas.OpenPanel(UIPanelID.AllWorlds);
        }
    }

    bool HandleWorldmapTutorial() {
        if (!PlayerData.HintSeen(HintID.WorldMap)) {
            worldMapTutorial.SetActive(true);
            PlayerData.SetHintSeen(HintID.WorldMap);
            return true;
        }

        return false;
    }
    
    void Awake() {
        GlobalCanvas.ShowWidgetsDistinct(new UIWidgetID[] {UIWidgetID.Bolts, UIWidgetID.Vials, UIWidgetID.LaboratoryButton, UIWidgetID.SettingsButton });
        Sound.PlayRandomMusicFromGroup("WorldMap", 1.0f);
        if (!HandleWorldmapTutorial()) {
            HandleBuyAllWorldsPopup();
        }
    }

    void UpdateWorlds() {
        UIWorldPanel[] worlds = GetComponentsInChildren<UIWorldPanel>(true);
        foreach (UIWorldPanel world in worlds) {
            world.Initialize();

            if (world.warpMachine.gameObject.activeInHierarchy) {
                world.warpMachine.UpdateMachineState();
            }
        }
        cameraControler.InitializeBoundsFromWorlds();
    }

    void OnEnable() {
        GameManager.OnAllWorldsUnlocked += UpdateWorlds;
    }

    void OnDisable() {
        GameManager.OnAllWorldsUnlocked -= UpdateWorlds;
    }
}
