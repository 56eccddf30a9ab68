/*
 * Per-level root component. It initializes every ISceneObject beneath it, sets the camera
 * background from the active tileset or from a fixed colour, and places the player at the start
 * position with the level's hero speed. InitializeReferences fills the reference fields from
 * children, and OnValidate reapplies the background colour when inspector values change.
 */
using UnityEngine;

public class Scene : Singleton<Scene>
{
    #region Inspector fields.
    
    [Header("References")]
    public CameraControler cameraControler;
    public TilesManager tilesManager;
    public StartPosition startPosition;
    public BorderScreenOverlay screenOverlay;

    [Header("Options")]
    public float heroSpeed = 3f;
    public Color backgroundColor = Color.black;
    public bool useTilesetBackgroundColor = true;

    #endregion

    #region Properties
    
    /// <summary>
    /// Returning true lets each loaded level keep its own Scene instance.
    /// </summary>
    protected override bool allowMultipleInstances
    {
        get
        {
            return true;
        }
    }

    #endregion

    #region Private methods.

    private void InitializeSceneElements()
    {
        // Passing true includes inactive children, so disabled objects are initialized too.
        var sceneObjects = GetComponentsInChildren<ISceneObject>(true);

        foreach (var sceneObj in sceneObjects)
        {
            sceneObj.Initialize();
        }
    }

    #endregion

    #region Public methods.

    public void Initialize()
    {
        InitializeSceneElements();
        InitializeCameraControler();
        
        // The player is optional; with no PlayerControler, only the scene objects and the camera
        // are set up.
        if (PlayerControler.self)
        {
            startPosition.UpdateTransform(PlayerControler.self.transform);

            PlayerControler.self.movementSpeed = heroSpeed;
        }
    }

    private void InitializeCameraControler()
    {
        if (cameraControler)
        {
            if (useTilesetBackgroundColor)
            {
                // Falls back to black when no tileset is active.
                Tileset activeTileset = tilesManager.GetActiveTileset();

                if (activeTileset != null)
                {
                    cameraControler.SetCameraBackgroundColor(activeTileset.cameraBackgroundColor);
                }
                else
                {
                    cameraControler.SetCameraBackgroundColor(Color.black);
                }
            }
            else
            {
                cameraControler.SetCameraBackgroundColor(backgroundColor);
            }
        }
    }
    
    public void InitializeReferences()
    {
        // Each lookup takes the first matching component found among the children.
        cameraControler = GetComponentInChildren<CameraControler>();
        tilesManager = GetComponentInChildren<TilesManager>();
        startPosition = GetComponentInChildren<StartPosition>();
        screenOverlay = GetComponentInChildren<BorderScreenOverlay>();
    }

    #endregion
    
    void OnValidate()
    {
        InitializeCameraControler();
    }
}
