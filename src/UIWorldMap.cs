/// <summary>
/// Sets up the world map screen on Awake: it shows the HUD widgets, starts the map music, and
/// either shows the one-time world map tutorial or counts toward an all-worlds offer panel. While
/// enabled, it re-initialises every world panel whenever GameManager raises its all-worlds-unlocked
/// event.
/// </summary>
public class UIWorldMap : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("References")]
    public BoundedCameraControler cameraControler;
    public UnityEngine.GameObject worldMapTutorial;
    
    [UnityEngine.HeaderAttribute("Settings")]
    public int entriesToShowBuyAllWorlds = 4;
    public int reuqiredEntriesIncrease = 2;

    /// <summary>
    /// Static, so entries are counted across map instances, while the threshold it is compared with
    /// belongs to each instance.
    /// </summary>
    static int totalEntries = 0;

    void HandleBuyAllWorldsPopup() {
        if (PlayerData.GetFlagStatus("AWU")) {
            return;
        }

        totalEntries += 1;
        // With the default threshold of 4 and an increase of 2, the panel opens on the 5th entry;
        // the threshold then becomes 6, so it opens again after 7 more entries.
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
        // Inactive panels are included, warp machines are refreshed only when active in the
        // hierarchy, and camera bounds are rebuilt afterwards.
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
