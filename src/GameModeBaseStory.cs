/*
 * Runs story-mode play for one level at a time. StartGameAtLevel loads the level scene, gathers
 * its vials (all of them are needed to win) and bolts (optional), rebuilds the UI and starts
 * PlayerStartRoutine, which teleports the player in, runs tutorials and may pan the camera over
 * the rooms. Collecting the last vial calls Win, which saves progress, builds the summary data and
 * hands off to WinCoordinator; any damage calls Loose, which runs LooseCoordinator to offer a
 * continue, a retry or a skip. The finished flag lets only one of Win or Loose act per attempt,
 * and levelIndex always indexes the "MainStory" level name list, which
 * GameModeBaseStoryWorldSettings maps to a world and map index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameModeBaseStory : GameMode
{
    [Header("References")]
    public GameUIStory gameUIPrefab;
    public GameModeBaseStoryTutorialManager tutorialManager;

    // static delegates hooked from outside
    public static System.Action OnWin;
    public static System.Action OnLoose;

    private GameUIStory gameUI;
    private BorderScreenOverlay screenOverlay;

    [Header("Settings")]
    public int continueCost = 10;
    /// <summary>
    /// Skipping is offered once triesOnThisLevel reaches this value; with 3, the earliest skip
    /// offer comes after the third loss on the same level.
    /// </summary>
    public int skipLevelFailsCount = 3;

    /// <summary>
    /// Points of collectables that are required to be collected in order to finish level
    /// </summary>    
    private HashSet<CollectableVial> vialsToCollect = new HashSet<CollectableVial>();
    /// <summary>
    /// Left empty when this map already has saved bolts or the level name does not map to a world,
    /// which also hides the bolts widget.
    /// </summary>
    private HashSet<CollectableBolt> boltsToCollect = new HashSet<CollectableBolt>();

    /// <summary>
    /// Collectables that have been collected by player (the same points as in vialsToCollect)
    /// </summary>
    private List<CollectableVial> collectedVials = new List<CollectableVial>();
    private List<CollectableBolt> collectedBolts = new List<CollectableBolt>();

    /// <summary>
    /// Index of current scene
    /// </summary>
    public int levelIndex { get; private set; }

    /// <summary>
    /// Count of how many tries did player to finish this level
    /// </summary>
    private int tries;
    /// <summary>
    /// Reset only when a different level index starts, so it survives retries and revives; it
    /// drives the skip offer and suppresses the room showcase after a loss.
    /// </summary>
    private int triesOnThisLevel;

    /// <summary>
    /// Indicates whether level has been finished
    /// </summary>
    private bool finished;

    /// <summary>
    /// Avialable Unity scenes for loading
    /// </summary>
    private List<string> avialableScenes = new List<string>();

    /// <summary>
    /// Coroutine for player start routine. Needed to register it to stop it on restart
    /// </summary>
    private Coroutine playerStart;

    /// <summary>
    /// When true, the loss panel shows bolts as 1 of 1, because the bolts in the scene were
    /// destroyed.
    /// </summary>
    private bool collectedBoltBefore;

    /// <summary>
    /// True only when the world's last map is finished and the player's total bolts meet the
    /// world's requirement; the index must be valid for the worlds list.
    /// </summary>
    public static bool CanAdvanceToNextWorld(int currentWorldIndex)
    {
        WorldData currentWorldData = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[currentWorldIndex];
        bool isCurrentWorldCompleted = PlayerData.IsLevelFinished(currentWorldIndex, currentWorldData.GetMapAssets().Count - 1);

        if (isCurrentWorldCompleted == false ||
            PlayerData.GetTotalBoltsCount() < currentWorldData.boltsRequiredToLeaveWorld)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Can act once per world: it requires an unused machine, a finished last map, a following
    /// world and enough total bolts. The bolt total is compared but not reduced. On success it
    /// unlocks the next world and its first map and makes that map current.
    /// </summary>
    public static bool UseMachineAndUnlockNextWorld(int machineWorldIndex)
    {
        if (PlayerData.WasMachineUsed(machineWorldIndex))
        {
            return false;
        }

        WorldData machineWorldData = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[machineWorldIndex];
        bool isCurrentWorldCompleted = PlayerData.IsLevelFinished(machineWorldIndex, machineWorldData.GetMapAssets().Count - 1);

        if (isCurrentWorldCompleted)
        {
            int nextWorldIndex = machineWorldIndex + 1;
            if (nextWorldIndex < ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds.Count)
            {
                bool hasEnoughBolts = PlayerData.GetTotalBoltsCount() >= machineWorldData.boltsRequiredToLeaveWorld;
                if (hasEnoughBolts)
                {
                    PlayerData.SetMachineUsed(machineWorldIndex);
                    PlayerData.SetWorldUnlocked(nextWorldIndex);
                    PlayerData.SetLevelUnlocked(nextWorldIndex, 0);
                    PlayerData.SetCurrentMap(nextWorldIndex, 0);
                    return true;
                }
                else
                {
                    Debug.Log("Not enough bolts to unlock " + nextWorldIndex);
                }
            }
            else
            {
                Debug.Log("next world index " + nextWorldIndex + " too high!");
            }
        }

        return false;
    }

    /// <summary>
    /// Clears and fills points of collectables that need to be collected to finish level
    /// </summary>
    private void InitializeVials()
    {
        // clear collectables previously collected in last scene
        vialsToCollect.Clear();
        // Vials are read from the currently loaded scene, so this must run after InitializeScene;
        // inactive vials are skipped by GetComponentsInChildren's default.
        collectedVials.Clear();

        // Initializes vialsToCollect with all collectables in current level scene
        CollectableVial[] vials = Singleton<Scene>.self.GetComponentsInChildren<CollectableVial>();
        foreach (CollectableVial item in vials)
        {
            vialsToCollect.Add(item);
        }
    }

    /// <summary>
    /// Clears and fills points of collectables that need to be collected to finish level
    /// </summary>
    private void InitializeBolts()
    {
        // Cleared first so a stale true from the previous level does not survive the early return
        // below.
        collectedBoltBefore = false;
        // clear collectables previously collected in last scene
        boltsToCollect.Clear();
        collectedBolts.Clear();

        // Initializes boltsToCollect with all collectables in current level scene
        CollectableBolt[] bolts = Singleton<Scene>.self.GetComponentsInChildren<CollectableBolt>();

        int worldIndex;
        int mapIndex;
        // levelIndex indexes the same "MainStory" list that fills avialableScenes.
        string levelAssetName = LevelLoader.GetAllAvialableLevelsNames("MainStory")[levelIndex];
        if (GameModeBaseStoryWorldSettings.LevelAssetNameToWorldAndMapIndex(levelAssetName, out worldIndex, out mapIndex))
        {
            int boltsCount = PlayerData.GetBoltsCount(worldIndex, mapIndex);
            // A nonzero saved count means this map's bolts were taken before: the bolts are
            // removed from the scene at once and none are registered. A saved count of 0 leaves
            // them collectable again.
            if (boltsCount != 0)
            {
                collectedBoltBefore = true;
                foreach (CollectableBolt item in bolts)
                {
                    DestroyImmediate(item.gameObject);
                }
                return;
            }
            // When the level name does not map, this loop is never reached, so bolts stay in the
            // scene but collecting them counts nothing.
            foreach (CollectableBolt item in bolts)
            {
                boltsToCollect.Add(item);
            }
        }
    }

    private void InitializeGameUI()
    {
        // The UI is instantiated once and reused across levels and revives.
        if (gameUI == null)
        {
            gameUI = Instantiate(gameUIPrefab);
            gameUI.name = gameUIPrefab.name;
        }
        if (screenOverlay != null)
        {
            DestroyImmediate(screenOverlay.gameObject);
        }
        gameUI.HideEverything();
        gameUI.ShowOverlay();
        gameUI.InitializeWidgets();
        // Relies on InitializeVials having run, since the vial count sets the bar's divisions.
        gameUI.overlay.vialProgressBar.SetDivisionsNumber(vialsToCollect.Count);
        gameUI.overlay.vialProgressBar.SetValue(0, vialsToCollect.Count);
        // levelIndex is zero-based; the player sees it one-based.
        gameUI.overlay.SetLevelName((levelIndex + 1).ToString());

        gameUI.SetCanvasCamera(Singleton<Scene>.self.cameraControler.targetCamera);

        GlobalCanvas.ShowWidgetsDistinct(new UIWidgetID[] {
            UIWidgetID.PauseButton
        });

        // Also hidden when the bolts were collected on an earlier run, because boltsToCollect
        // stays empty then.
        gameUI.overlay.boltsWidget.gameObject.SetActive(boltsToCollect.Count != 0);
    }

    /// <summary>
    /// Ensures current level scene is deleted and loads new one of name
    /// </summary>
    /// <param name="sceneName"></param>
    private void InitializeScene(string sceneName)
    {
        // The old level is removed immediately rather than at the end of the frame, so it is gone
        // before LevelLoader loads the new one.
        if (Singleton<Scene>.self != null)
            DestroyImmediate(Singleton<Scene>.self.gameObject);
        LevelLoader.LoadScene(sceneName);
    }

    /// <summary>
    /// Used to get all scenes with ingame levels in build
    /// </summary>
    private void InitializeScenesList()
    {
        avialableScenes = LevelLoader.GetAllAvialableLevelsNames("MainStory");
    }

    /// <summary>
    /// Needs at least one room, since rooms[0] seeds the bounds; the caller checks this. The bounds
    /// grow to enclose every room area and every tile collider, and the camera size is set to the
    /// bounds width plus 1, so rooms spanning 20 units give 21. The camera holds for the transition
    /// plus one second, then returns to its saved size and position.
    /// </summary>
    private IEnumerator SceneRoomsShowcase(SceneRoom[] rooms, Tile[] tiles)
    {
        float showcaseSizeOffset = 1.0f;

        Bounds bounds = rooms[0].area.bounds;
        for (int i = 1; i < rooms.Length; i++)
        {
            bounds.Encapsulate(rooms[i].area.bounds);
        }
        for (int i = 0; i < tiles.Length; i++)
        {
            bounds.Encapsulate(tiles[i].GetComponent<Collider2D>().bounds);
        }

        float currentSize = Singleton<CameraControler>.self.targetCamera.orthographicSize;
        Vector3 currentPosition = Singleton<CameraControler>.self.targetCamera.transform.position;

        Singleton<CameraControler>.self.ChangeCameraSize(bounds.size.x + showcaseSizeOffset);
        Singleton<CameraControler>.self.MoveCameraToPosition((Vector2)bounds.center);

        yield return TimeManager.WaitForSeconds(Singleton<CameraControler>.self.transitionDuration);
        yield return TimeManager.WaitForSeconds(1.0f);

        Singleton<CameraControler>.self.ChangeCameraSize(currentSize);
        Singleton<CameraControler>.self.MoveCameraToPosition(currentPosition);

        // Room areas are enabled only once the camera heads back, matching the disable at the
        // start of PlayerStartRoutine.
        foreach (var room in rooms)
        {
            room.area.enabled = true;
        }

        yield return TimeManager.WaitForSeconds(Singleton<CameraControler>.self.transitionDuration);
    }

    /// <summary>
    /// Executed each new level loads (more precisely when player is teleported in)
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayerStartRoutine()
    {
        // Lets the frame in which the scene was loaded finish before the scene is queried.
        yield return new WaitForEndOfFrame();

        // Passing true includes inactive rooms, so every room area is disabled here and re-enabled
        // by either branch below.
        SceneRoom[] sceneRooms = Singleton<Scene>.self.GetComponentsInChildren<SceneRoom>(true);
        foreach (var room in sceneRooms)
        {
            room.area.enabled = false;
        }

        Singleton<PlayerControler>.self.model.animator.PlayAnimation("teleport_in", false);
        // Waits exactly the length of the teleport-in animation before resetting movement.
        yield return new WaitForSeconds(Singleton<PlayerControler>.self.model.animator.GetAnimationDuration("teleport_in"));

        Singleton<PlayerControler>.self.ResetMovement();
        Singleton<PlayerControler>.self.StopMovement();

        // coordinate all tutorials
        yield return tutorialManager.CheckTutorials(levelIndex);

        // The showcase runs only on the first attempt at a level (triesOnThisLevel 0); retries
        // after a loss skip straight to enabling the rooms.
        if (sceneRooms.Length > 0 && triesOnThisLevel < 1)
        {
            Tile[] tiles = Singleton<Scene>.self.GetComponentsInChildren<Tile>();
            yield return SceneRoomsShowcase(sceneRooms, tiles);
        }
        else
        {
            foreach (var room in sceneRooms)
            {
                room.area.enabled = true;
            }
        }

        // The player is placed at the start point only after tutorials and the showcase, and only
        // then is movement started.
        Singleton<PlayerControler>.self.transform.position = Singleton<Scene>.self.startPosition.position;
        Singleton<PlayerControler>.self.transform.rotation = Singleton<Scene>.self.startPosition.rotation;
        Singleton<PlayerControler>.self.StartMovement();
    }

    private void BeginPlayerStartRoutine()
    {
        // Win's StopAllCoroutines also ends this routine, and restarting it here keeps a single
        // start routine alive on a quick restart.
        if (playerStart != null)
            StopCoroutine(playerStart);
        playerStart = StartCoroutine(PlayerStartRoutine());
    }

    private void InitializePlayer()
    {
        // Called before the new scene is loaded; the start routine it launches waits a frame
        // before touching the scene. The player is detached from any parent, its collider is
        // enabled and its layer is set back to Player.
        Singleton<PlayerControler>.self.ResetMovement();
        Singleton<PlayerControler>.self.ResetModel();
        Singleton<PlayerControler>.self.transform.parent = null;
        Singleton<PlayerControler>.self.SetMovementDirectionFlip(false);
        Singleton<PlayerControler>.self.StopMovement();
        Singleton<PlayerControler>.self.myCollider.enabled = true;
        Singleton<PlayerControler>.self.gameObject.layer = LayerMask.NameToLayer("Player");
        Singleton<PlayerControler>.self.ResetJumpCount();
        BeginPlayerStartRoutine();
    }

    private void InitializeTime()
    {
        TimeManager.Reset();
    }

    /// <summary>
    /// Marks the map finished and overwrites its stored bolt and vial counts with this run's
    /// counts, while the totals are increased by the same counts. Only the next map within the same
    /// world is unlocked; the next world is unlocked by UseMachineAndUnlockNextWorld.
    /// </summary>
    private void SavePlayerData()
    {
        int worldIndex;
        int mapIndex;

        string levelAssetName = LevelLoader.GetAllAvialableLevelsNames("MainStory")[levelIndex];

        if (GameModeBaseStoryWorldSettings.LevelAssetNameToWorldAndMapIndex(levelAssetName, out worldIndex, out mapIndex))
        {
            PlayerData.SetLevelFinished(worldIndex, mapIndex);

            PlayerData.SetBoltsCount(worldIndex, mapIndex, collectedBolts.Count);
            PlayerData.SetVialsCount(worldIndex, mapIndex, collectedVials.Count);

            PlayerData.SetTotalBoltsCount(PlayerData.GetTotalBoltsCount() + collectedBolts.Count);
            PlayerData.SetTotalVialsCount(PlayerData.GetTotalVialsCount() + collectedVials.Count);

            WorldData worldData = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[worldIndex];
            if ((mapIndex + 1) < worldData.GetMapAssets().Count)
            {
                PlayerData.SetLevelUnlocked(worldIndex, mapIndex + 1);
            }
        }
        else
        {
            print("could not save player data, level not found");
        }
    }

    /// <summary>
    /// When some bolts were missed and a rewarded video is available, the collect-bolts panel is
    /// opened and polled each frame until one of its callbacks fires.
    /// </summary>
    private IEnumerator WinCoordinator(int boltsRequired, UISummaryScreenWinStory.OpenData summaryOpenData)
    {
        if (collectedBolts.Count < boltsToCollect.Count &&
            AdsManager.HasRewardedVideo())
        {
            bool panelFinished = false;
            bool success = false;
            gameUI.collectBoltsPanel.Open(() =>
            {
                success = true;
                panelFinished = true;
            },
            () =>
            {
                success = false;
                panelFinished = true;
            }, levelIndex + 1);

            while (panelFinished == false)
            {
                yield return null;
            }

            if (success == true)
            {
                // there are still not finished bolts
                foreach (var bolt in boltsToCollect)
                {
                    // Only bolts not yet collected are collected and registered here.
                    if (collectedBolts.Contains(bolt) == false)
                    {
                        bolt.Collect();
                        GameManager.RegisterPlyerCollectedItem(bolt);
                    }
                }

                string currentLevelName = LevelLoader.GetAllAvialableLevelsNames("MainStory")[levelIndex];
                int worldIndex;
                int mapIndex;
                if (GameModeBaseStoryWorldSettings.LevelAssetNameToWorldAndMapIndex(currentLevelName, out worldIndex, out mapIndex))
                {
                    AnalyticsManager.SendBoltCollectedForVideoData(worldIndex, mapIndex);
                    PlayerData.SetBoltsCount(worldIndex, mapIndex, collectedBolts.Count);
                    // SavePlayerData already added summaryOpenData.bolts to the total, so only the
                    // difference is added; with 1 saved and collectedBolts.Count at 3, the total
                    // rises by 2.
                    PlayerData.SetTotalBoltsCount(PlayerData.GetTotalBoltsCount() + collectedBolts.Count - summaryOpenData.bolts);
                }

                yield return new WaitForSeconds(1.0f);

                // Cleared so Win can run again with leftoverBolts true. That run rebuilds the
                // summary with the new bolt count but skips leaderboards, saving, analytics and
                // OnWin.
                finished = false;
                Win(true);

                yield break;
            }
        }

        // This is the normal path, also taken when the player declines the video or none is
        // available: the teleport-out animation plays, then the win panel opens after its
        // duration.
        Singleton<PlayerControler>.self.model.animator.PlayAnimation("teleport", false);
        Singleton<PlayerControler>.self.model.StopMovementEffect();

        yield return new WaitForSeconds(Singleton<PlayerControler>.self.model.animator.GetAnimationDuration("teleport"));

        gameUI.ShowWinPanel(summaryOpenData);
    }

    private IEnumerator WarpToNextWorld(int targetIndex)
    {
        // Shows the transfer widget for 1.2 seconds before loading the target level.
        GlobalCanvas.ShowWidget(UIWidgetID.WorldTransfer);

        yield return new WaitForSeconds(1.2f);

        StartGameAtLevel(targetIndex);
    }

    private void Win(bool leftoverBolts = false)
    {
        // Guards against a second win, or a win after a loss, in the same attempt; RevivePlayer,
        // StartGameAtLevel and WinCoordinator clear it.
        if (finished)
        {
            return;
        }

        CleanAllMovementIndicators();

        finished = true;

        if (!leftoverBolts)
            ReportLeaderboardScores();

        // stop all other coroutines
        StopAllCoroutines();

        Singleton<PlayerControler>.self.DisableMovement();

        if (!leftoverBolts)
            SavePlayerData();

        // summary data initialization
        string currentLevelName = LevelLoader.GetAllAvialableLevelsNames("MainStory")[levelIndex];

        System.Action onRestartButtonClicked = () =>
        {
            StartGameAtLevel(levelIndex);
        };
        System.Action onMapButtonClicked = () =>
        {
            Singleton<GlobalCanvas>.self.OnMapButtonClicked();
        };
        System.Action onNextLevelButtonClicked = () =>
        {
            // Wraps around, so finishing the last level offers level index 0 as the next one.
            StartGameAtLevel((levelIndex + 1) % avialableScenes.Count);
        };
        System.Action onWarpToNextWorldButtonClicked = null;

        UISummaryScreenWinStory.State state = UISummaryScreenWinStory.State.Normal;

        // The defaults of 0 are used if the level name does not map, and those values also go to
        // analytics.
        int worldIndex = 0;
        int mapIndex = 0;

        bool lastWorldLevel = false;

        int boltsRequired = 0;

        if (GameModeBaseStoryWorldSettings.LevelAssetNameToWorldAndMapIndex(currentLevelName, out worldIndex, out mapIndex))
        {
            WorldData worldData = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[worldIndex];
            lastWorldLevel = (levelIndex == GameModeBaseStoryWorldSettings.GetMapGlobalIndex(worldIndex, worldData.GetMapAssets().Count - 1));
            // The shortfall never goes below zero: a requirement of 30 with 22 collected gives 8,
            // and with 40 collected gives 0.
            boltsRequired = Mathf.Clamp(worldData.boltsRequiredToLeaveWorld - PlayerData.GetTotalBoltsCount(), 0, int.MaxValue);
            // The world and level indices are copied into locals for the button callback. The
            // machine is used only when the button is clicked, not here.
            if (CanAdvanceToNextWorld(worldIndex) &&
                !PlayerData.WasMachineUsed(worldIndex))
            {
                state = UISummaryScreenWinStory.State.WarpToNextWorld;

                // Warping to next world
                int closureIndex = GameModeBaseStoryWorldSettings.GetMapGlobalIndex(worldIndex + 1, 0);
                int closureWorldIndex = worldIndex;
                onWarpToNextWorldButtonClicked = () =>
                {
                    UseMachineAndUnlockNextWorld(closureWorldIndex);
                    StartCoroutine(WarpToNextWorld(closureIndex));
                };
            }
            // Applies only on the world's last level while bolts are short; in that case
            // CanAdvanceToNextWorld is false, so it never competes with the warp state.
            if (levelIndex == GameModeBaseStoryWorldSettings.GetMapGlobalIndex(worldIndex, worldData.GetMapAssets().Count - 1) &&
                (boltsRequired > 0))
            {
                state = UISummaryScreenWinStory.State.NotEnoughBolts;
            }
        }

        UISummaryScreenWinStory.OpenData summaryOpenData = new UISummaryScreenWinStory.OpenData()
        {
            worldIndex = worldIndex,
            worldMapIndex = mapIndex,
            levelIndex = levelIndex + 1,
            isLastWorldLevel = lastWorldLevel,
            state = state,
            vials = collectedVials.Count,
            bolts = collectedBolts.Count,
            boltsRequiredForNextWorld = boltsRequired,
            onRestartButtonClicked = onRestartButtonClicked,
            onMapButtonClicked = onMapButtonClicked,
            onNextLevelButtonClicked = onNextLevelButtonClicked,
            onWarpToNextWorldButtonClicked = onWarpToNextWorldButtonClicked,
        };

        StartCoroutine(WinCoordinator(boltsRequired, summaryOpenData));

        // The re-entry from WinCoordinator stops here, so analytics and OnWin fire only once per
        // win.
        if (leftoverBolts)
            return;

        AnalyticsManager.SendLevelFinishedData(worldIndex, mapIndex,
            Singleton<PlayerControler>.self.jumpCount,
            triesOnThisLevel);

        if (OnWin != null)
        {
            OnWin();
        }
    }

    private void CleanAllMovementIndicators()
    {
        // Every indicator found is disposed, so none outlive the attempt on a win, a revive or a
        // new start.
        MovementDirectionIndicator[] indicators = FindObjectsOfType<MovementDirectionIndicator>();
        foreach (MovementDirectionIndicator indicator in indicators)
        {
            indicator.Dispose();
        }
    }

    /// <summary>
    /// Continues the same attempt: the scene is not reloaded, collected vials and bolts are kept,
    /// and tries is not reset. InitializeGameUI zeroes the vial bar, so UpdateVialsStatus restores
    /// it.
    /// </summary>
    private void RevivePlayer()
    {
        finished = false;
        InitializePlayer();
        InitializeGameUI();
        gameUI.UpdateVialsStatus(collectedVials.Count, vialsToCollect.Count);
        InitializeTime();
        Singleton<PlayerControler>.self.transform.position = Singleton<Scene>.self.startPosition.position;
        Singleton<PlayerControler>.self.transform.rotation = Singleton<Scene>.self.startPosition.rotation;
        CleanAllMovementIndicators();
    }

    /// <summary>
    /// Coordinator that handles what happens after player dies
    /// </summary>
    /// <returns></returns>
    private IEnumerator LooseCoordinator()
    {
        const float PAUSE_BEFORE_FADE = 0.5f;

        int worldIndex;
        int mapIndex;

        Singleton<PlayerControler>.self.PlayDeathAnimation();

        // play death sound
        Sound.PlaySFXAllInGroup("PlayerDeath");

        yield return new WaitForSeconds(PAUSE_BEFORE_FADE);

        // Loose increments tries right after starting this coroutine, and the check runs after the
        // pause, so the first death reads 1. Continuing also requires at least one collected vial.
        if (tries <= 1 && collectedVials.Count > 0)
        {
            bool panelFinished = false;
            bool successful = false;
            string currencyUsed = string.Empty;

            // The success callback reports which currency paid, which is forwarded to analytics.
            gameUI.ShowContinuePanel(continueCost, (string type) =>
            {
                panelFinished = true;
                successful = true;
                currencyUsed = type;
            },
            () =>
            {
                panelFinished = true;
                successful = false;
            });

            while (panelFinished == false)
            {
                yield return null;
            }

            if (successful == true)
            {
                string levelAssetName = LevelLoader.GetAllAvialableLevelsNames("MainStory")[levelIndex];
                if (GameModeBaseStoryWorldSettings.LevelAssetNameToWorldAndMapIndex(levelAssetName, out worldIndex, out mapIndex))
                {
                    AnalyticsManager.SendRevivePlayerData(worldIndex, mapIndex, currencyUsed);
                }
                RevivePlayer();
                yield break;
            }
        }

        List<string> avialableLevels = LevelLoader.GetAllAvialableLevelsNames("MainStory");
        string currentLevelName = avialableLevels[levelIndex];
        // Null on the last level; the skip action is not built in that case, so the callback never
        // sees null.
        string nextLevelName = (levelIndex + 1) < avialableLevels.Count ? avialableLevels[levelIndex + 1] : null;

        bool levelExists = GameModeBaseStoryWorldSettings.LevelAssetNameToWorldAndMapIndex(currentLevelName, out worldIndex, out mapIndex);

        // Null unless there have been enough fails on this level, a next level exists and a
        // rewarded video is available.
        System.Action skipAction = (triesOnThisLevel < skipLevelFailsCount ||
            avialableLevels.Count <= (levelIndex + 1) || !AdsManager.HasRewardedVideo()) ? null : (() =>
            {
                AdsManager.ShowRewardedVideo(() =>
                {
                    // After the video, the current map is marked finished, the next map and its
                    // world are unlocked, and the next level starts; if the video fails, nothing
                    // happens.
                    if (levelExists)
                    {
                        PlayerData.SetLevelFinished(worldIndex, mapIndex);
                    }
                    int nextWorldIndex;
                    int nextMapIndex;
                    if (GameModeBaseStoryWorldSettings.LevelAssetNameToWorldAndMapIndex(nextLevelName, out nextWorldIndex, out nextMapIndex))
                    {
                        PlayerData.SetWorldUnlocked(nextWorldIndex);
                        PlayerData.SetLevelUnlocked(nextWorldIndex, nextMapIndex);
                    }
                    StartGameAtLevel(levelIndex + 1);
                }, 
                () =>
                {
                });
            });

        // The bolts were destroyed when they had been saved before, so 1 of 1 stands in for the
        // collected state.
        int currentBolts = collectedBoltBefore == false ? collectedBolts.Count : 1;
        int maxBolts = collectedBoltBefore == false ? boltsToCollect.Count : 1;
        gameUI.ShowLoosePanel(levelIndex + 1, worldIndex, currentBolts, maxBolts,

            collectedVials.Count, vialsToCollect.Count,
            () =>
            {
                // Retry restarts the same index, which keeps triesOnThisLevel and so advances the
                // skip count.
                StartGameAtLevel(levelIndex);
            },
            skipAction);
    }

    /// <summary>
    /// Called on lost
    /// </summary>
    private void Loose()
    {
        if (finished)
        {
            return;
        }

        // Scores are reported on every loss, before the finished flag is set.
        ReportLeaderboardScores();

        finished = true;
        Singleton<PlayerControler>.self.DisableMovement();

        // The coroutine's first step runs synchronously, but it reads tries only after its pause,
        // so it sees the increment below.
        StartCoroutine(LooseCoordinator());

        tries++;
        triesOnThisLevel++;

        int worldIndex;
        int mapIndex;

        string levelAssetName = LevelLoader.GetAllAvialableLevelsNames("MainStory")[levelIndex];
        if (GameModeBaseStoryWorldSettings.LevelAssetNameToWorldAndMapIndex(levelAssetName, out worldIndex, out mapIndex))
        {
            AnalyticsManager.SendLevelFailedData(worldIndex, mapIndex,
                triesOnThisLevel);
        }
    }

    /// <summary>
    /// Initializes specific level
    /// </summary>
    /// <param name="index"></param>
    private void StartGameAtLevel(int index)
    {
        // on new level reset tries on current level
        if (levelIndex != index)
        {
            // Only moving to a different index clears the per-level count; restarts and retries
            // keep it.
            triesOnThisLevel = 0;
        }

        finished = false;
        levelIndex = index;
        tries = 0;

        InitializePlayer();
        // The order matters: the scene must load before vials and bolts are gathered, and those
        // counts must exist before the UI sets its bars.
        InitializeScene(avialableScenes[index]);
        InitializeVials();
        InitializeBolts();
        InitializeGameUI();
        InitializeTime();

        int worldIndex;
        int mapIndex;
        string levelAssetName = LevelLoader.GetAllAvialableLevelsNames("MainStory")[index];

        if (GameModeBaseStoryWorldSettings.LevelAssetNameToWorldAndMapIndex(levelAssetName, out worldIndex, out mapIndex))
        {
            PlayerData.SetCurrentMap(worldIndex, mapIndex);
        }

        // The music track is chosen by world index; out parameters are always assigned, even when
        // the mapping fails.
        Sound.PlayMusicIndexedFromGroup("Gameplay", worldIndex, 1.0f);

        if (worldIndex < ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds.Count)
        {
            WorldData worldData = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[worldIndex];
            if (worldData != null)
            {
                // The skin is chosen from the scene's tileset name in upper case, applied only
                // when the world index is in range.
                Skinable.SetActiveSkin(Singleton<Scene>.self.tilesManager.tileset.ToUpper());
            }
        }
    }

    /// <summary>
    /// Initializes story mode 
    /// </summary>
    public override void Initialize()
    {
        // levelIndex starts at 0; a level starts only when a SceneEditor exists, and if the last
        // saved name is not found, the current levelIndex is kept.
        InitializeScenesList();

        // find last saved level scene
        if (Singleton<SceneEditor>.self != null)
        {
            string lastSavedLevel = Singleton<SceneEditor>.self.settings.GetLastSavedLevelName();
            int lastSavedLevelIndex = avialableScenes.FindIndex(x => x == lastSavedLevel);
            if (lastSavedLevelIndex >= 0)
                levelIndex = lastSavedLevelIndex;
            StartGameAtLevel(levelIndex);
        }
    }

    /// <summary>
    /// Exactly like Initialize but used while loading new level from world map
    /// </summary>
    /// <param name="levelName"></param>
    public override void StartLevel(string levelName)
    {
        if (avialableScenes.Contains(levelName))
        {
            // The first matching name wins if the list holds duplicates.
            levelIndex = avialableScenes.IndexOf(levelName);
            StartGameAtLevel(levelIndex);
        }
        else
        {
            print("could not find level " + levelName + " avialable levels: " + avialableScenes.Count);
        }
    }

    /// <summary>
    /// Called when level is restarted manually
    /// </summary>
    public override void Restart()
    {
        // Same as a retry: triesOnThisLevel is kept.
        StartGameAtLevel(levelIndex);
    }

    public override void RegisterPlayerCollectedItem(Collectable collectable)
    {
        // The as casts give null for other types, and the sets are filled from components only, so
        // other collectables register nothing. A level with no vials is never won here.
        if (vialsToCollect.Contains(collectable as CollectableVial))
        {
            collectedVials.Add(collectable as CollectableVial);
            gameUI.UpdateVialsStatus(collectedVials.Count, vialsToCollect.Count);
            if (vialsToCollect.Count == collectedVials.Count)
            {
                Win();
            }
        }
        else if (boltsToCollect.Contains(collectable as CollectableBolt))
        {
            // Bolts are only counted and animated; they never end the level.
            collectedBolts.Add(collectable as CollectableBolt);
            gameUI.overlay.PlayBoltCollectedAnimation(collectable.transform.position);
        }
    }

    public override void RegisterPlayerDamaged(ISceneObject source, float damage)
    {
        // Any damage from any source loses at once; the amount is ignored.
        Loose();
    }

    private void ReportLeaderboardScores()
    {
        // Both sums are read from stored events, so they include earlier sessions.
        SocialManager.ReportLeaderboardScore("LEADERBOARD_ID_JUMPS", 
            PlayerData.GetEventSum("JMP", string.Empty));
        SocialManager.ReportLeaderboardScore("LEADERBOARD_ID_VIALS", 
            PlayerData.GetEventSum("CLD", typeof(CollectableVial).Name));
    }
}
