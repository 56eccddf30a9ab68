using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIWorldPanel : UIWidget
{
    [Header("References")]
    public Transform mapsRoot;
    public UICurrentMapMarker currentMapMarker;

    public BoundedCameraControler cameraControler;
    public UIWorldPanel nextWorld;
    public UIWorldWarpLocked warpMachine;
    public List<UIMapWidget> mapWidgets;

    /// <summary>
    /// Counts siblings from the end: the parent's last child is world 0, so with 3 siblings the
    /// first child is world 2.
    /// </summary>
    public int worldIndex
    {
        get
        {
            return this.transform.parent.childCount - (this.transform.GetSiblingIndex() + 1);
        }
    }

    /// <summary>
    /// Only x and y follow the map; the camera keeps its own z.
    /// </summary>
    private void FocusMap(UIMapWidget widget)
    {
        var position = cameraControler.transform.position;
        var targetPosition = widget.transform.position;
        position.x = targetPosition.x;
        position.y = targetPosition.y;

        cameraControler.transform.position = position;
    }

    /// <summary>
    /// List order defines map indices, so widget names must sort in level order; string comparison
    /// puts "Map10" before "Map2".
    /// </summary>
    private void InitializeMapWidgetsReferences()
    {
        //Search for map widgets only in specified roots. This means that only maps in this root are searched for.
        var widgets = mapsRoot.GetComponentsInChildren<UIMapWidget>(true);

        foreach(var widget in widgets)
        {
            //If mapWidgets don't have this widget then add it.
            if(!mapWidgets.Contains(widget))
            {
                mapWidgets.Add(widget);
            }
        }

        //sort widgets by name, there are no other identificators for map positions available
        mapWidgets.Sort((x, y) => x.name.CompareTo(y.name));
    }

    private void InitializeMapWidgetCallbacks(UIMapWidget widget)
    {
        // Listeners are cleared first so calling Initialize again does not stack click handlers.
        widget.button.onClick.RemoveAllListeners();
        widget.button.onClick.AddListener(() => { this.OnMapButtonClicked(widget); });
    }

    private void InitializeMapWidgetsState(UIMapWidget widget, int worldIndex, int mapIndex)
    {
        bool levelUnlocked = PlayerData.IsLevelUnlocked(worldIndex, mapIndex);

        //interactable by default
        widget.button.interactable = true;

        if (levelUnlocked)
        {
            widget.SetStateUnlocked();

            BoltIconState boltIconState = BoltIconState.Disabled;

            //check if level has character to rescue
            var character = GameModeBaseStoryWorldSettings.GetRescuableCharacter(worldIndex, mapIndex);

            if (character != null)
            {
                bool unlocked = PlayerData.IsNPCUnlocked(character.ID);
                widget.SetRescueableCharacterState(!unlocked);

                //if character is not unlocked then initialize character graphics and animations
                if (unlocked == false)
                {
                    SkeletonAnimation skeleton = character.gameObject.GetComponentInChildren<SkeletonAnimation>();

                    if(skeleton != null)
                    {
                        widget.SetRescueableCharacter(character.ID, skeleton.SkeletonDataAsset);
                    }
                }
            }
            else
            {
                widget.SetRescueableCharacterState(false);
            }

            //set bolt icon state from the level's bolts and the collected bolts

            if (GameModeBaseStoryWorldSettings.GetBoltsCount(worldIndex, mapIndex) != 0)
            {
                boltIconState = BoltIconState.NotCollected;
            }

            // A collected bolt overrides NotCollected; a level whose map has no bolts stays
            // Disabled unless the player has bolts recorded there.
            if (PlayerData.GetBoltsCount(worldIndex, mapIndex) != 0)
            {
                boltIconState = BoltIconState.Collected;
            }

            widget.SetBoltState(boltIconState);

            //initialize vials graphics
            widget.SetVialCount(PlayerData.GetVialCount(worldIndex, mapIndex));
            widget.SetMaxVialCount(GameModeBaseStoryWorldSettings.GetMapVialsCount(worldIndex, mapIndex));

            //initialize connection between levels. If level is finished connection is directed in the other direction.
            widget.SetConnectionStatus(PlayerData.IsLevelFinished(worldIndex, mapIndex));
        }
        else
        {
            widget.SetStateLocked();
        }
    }

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Locked worlds are hidden and skip the rest; otherwise every widget gets its callback and
    /// state, and only the current map moves the marker and camera.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        //Get map widgets that are stored in the specified root.
        InitializeMapWidgetsReferences();

        //check if world is unlocked
        if(!PlayerData.IsWorldUnlocked(worldIndex))
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);

        //Get current map and world from PlayerData
        int currentWorldIndex, currentMapIndex;
        PlayerData.GetCurrentMap(out currentWorldIndex, out currentMapIndex);

        //Go through all map widgets and initialize them.
        for(int i = 0; i < mapWidgets.Count; i++)
        {
            var widget = mapWidgets[i];

            InitializeMapWidgetCallbacks(widget);
            InitializeMapWidgetsState(widget, worldIndex, i);

            if (worldIndex == currentWorldIndex && i == currentMapIndex)
            {
                //put marker above the latest map in the world.
                currentMapMarker.transform.position = widget.GetCharacterPinPointPosition();
                currentMapMarker.myMap = widget;
                //move camera to the current map.
                FocusMap(widget);
            }
        }
    }

    /// <summary>
    /// The map index is the widget's position in the sorted list. Clicks on locked levels open the
    /// all-worlds panel only while the "AWU" flag is off.
    /// </summary>
    public void OnMapButtonClicked(UIMapWidget mapWidget)
    {
        int mapIndex = mapWidgets.IndexOf(mapWidget);

        if (PlayerData.IsLevelUnlocked(worldIndex, mapIndex))
        {
            string assetName = GameModeBaseStoryWorldSettings.GetMapAssetName(worldIndex, mapIndex);

            //Load exact map.
            Singleton<GameManager>.self.LoadLevel(assetName, typeof(GameModeBaseStory));
        }
        else
        {
            if (PlayerData.GetFlagStatus("AWU") == false)
            {
                GlobalCanvas.OpenPanel(UIPanelID.AllWorlds);
            }
        }
    }
}
