/*
 * Runs a self-contained tutorial demo. A scene is rebuilt from a JSON text asset and moved to
 * (1000, 1000). Its camera renders into a RenderTexture shown on the monitor, and a fresh tutorial
 * character is placed at the scene's start position. Subclasses drive playback through
 * InitializeScene, StartCharacterSpawnRoutine and StartCharacterMovement, while
 * EnumerateRobotMessages steps through the robot messages on mouse clicks. Destroying the object
 * marks the tutorial as seen in PlayerData under its name and frees the scene and its texture.
 */
using UnityEngine;
using System.Collections;
using Brinonex;
using UnityEngine.UI;

public class GameMechanicTutorial : MonoBehaviour {
    [Header("References")]
    public TextAsset sceneAsset;
    public TutorialMonitor monitor;
    public TutorialCharacterController characterControllerPrefab;
    public GameObject robot;
    public Transform robotMessagesContainer;
    protected GameObjectMetadata sceneMetadata;
    protected Scene currentSceneInstance;
    protected TutorialCharacterController characterController;

    [Header("Settings")]
    public float characterSpeed = 4f;
    public float minimumTimeForRobotMessage = .25f;

    public bool robotFinisheldTalking { get; private set; }

    /// <summary>
    /// The JSON is parsed only on the first call and the processed metadata is cached, so every
    /// later reset deserializes from the cache.
    /// </summary>
    protected Scene CreateSceneInstance() {
        if (sceneMetadata == null) {
            sceneMetadata = BrinonexSerializer.JsonToGameObjectProcessedMetadata(sceneAsset.text);
        }
        return BrinonexSerializer.DeserializeProcessedMetadata(sceneMetadata).GetComponent<Scene>();
    }

    /// <summary>
    /// The render texture matches the monitor display's pixel size and has a 24-bit depth buffer,
    /// and the camera aspect is set to the display's aspect so the image is not stretched.
    /// </summary>
    protected void SetupCameraForRecording(Camera camera, float cameraSize) {
        var resoulution = this.monitor.resolution;
        var renderTexture = new RenderTexture(resoulution.x, resoulution.y, 24);
        camera.orthographicSize = cameraSize;
        camera.aspect = this.monitor.aspect;
        camera.targetTexture = renderTexture;
        this.monitor.SetSourceTexture(renderTexture);
    }

    /// <summary>
    /// The camera's texture is read before the scene is destroyed, since the camera goes with the
    /// scene. The texture is destroyed separately because destroying GameObjects does not free a
    /// RenderTexture.
    /// </summary>
    protected void DisposeCurrentScene() {
        if (this.currentSceneInstance) {
            var renderTexture = this.currentSceneInstance.cameraControler.targetCamera.targetTexture;
            if (this.currentSceneInstance) DestroyImmediate(this.currentSceneInstance.gameObject);
            if (renderTexture) DestroyImmediate(renderTexture);
        }
    }

    protected void InitializeCharacterController() {
        // Any previous character is destroyed first, so a reset never leaves two characters.
        if (this.characterController != null) DestroyImmediate(this.characterController.gameObject);
        var characterController = ObjectUtility.CreateInstance(this.characterControllerPrefab);
        characterController.transform.parent = this.transform;
        characterController.transform.position = this.currentSceneInstance.startPosition.position;
        characterController.transform.rotation = this.currentSceneInstance.startPosition.rotation;
        characterController.SetModel(characterController.defaultModelPrefab);
        characterController.SetLineShooter(characterController.model.lineShooterPrefab);
        characterController.movementSpeed = this.characterSpeed;
        // ResetMovement ends by starting movement, so StopMovement follows to keep the character
        // idle until StartCharacterMovement is called.
        characterController.ResetMovement();
        characterController.StopMovement();
        this.characterController = characterController;
    }

    protected void InitializeScene() {
        this.DisposeCurrentScene();
        BrinonexSerializer.recrationCount = 0;
        this.currentSceneInstance = this.CreateSceneInstance();
        this.currentSceneInstance.Initialize();
        this.currentSceneInstance.transform.position = new Vector3(1000, 1000, 0);
        // The scene's camera controller is switched off; its camera is used only to render into
        // the monitor texture.
        this.currentSceneInstance.cameraControler.enabled = false;
        this.SetupCameraForRecording(this.currentSceneInstance.cameraControler.targetCamera, this.currentSceneInstance.cameraControler.cameraSize);
        this.InitializeCharacterController();
    }

    protected void StartCharacterMovement() {
        if (this.characterController) {
            this.characterController.StartMovement();
        }
    }

    protected Coroutine StartCharacterSpawnRoutine() {
        return StartCoroutine(this.CharacterSpawnRoutine());
    }

    /// <summary>
    /// Hides the mesh for one frame while teleport_in starts, shows it, and waits for the
    /// animation's duration. It then leaves the character reset but idle.
    /// </summary>
    IEnumerator CharacterSpawnRoutine() {
        var mr = this.characterController.GetComponentInChildren<MeshRenderer>();
        mr.enabled = false;
        this.characterController.model.animator.PlayAnimation("teleport_in", false);
        yield return null;
        mr.enabled = true;
        yield return new WaitForSeconds(this.characterController.model.animator.GetAnimationDuration("teleport_in"));
        this.characterController.ResetMovement();
        this.characterController.StopMovement();
    }

    protected virtual void Awake() {
        this.InitializeScene();
    }

    /// <summary>
    /// For each child index, only that child is active. It stays for at least
    /// minimumTimeForRobotMessage seconds, then the routine waits for a left click. With no
    /// children, the robot is shown and hidden at once and the flag becomes true immediately.
    /// </summary>
    protected IEnumerator EnumerateRobotMessages() {
        this.robotFinisheldTalking = false;
        this.robot.SetActive(true);

        for (var i = 0; i < this.robotMessagesContainer.childCount; i++) {
            for (var j = 0; j < this.robotMessagesContainer.childCount; j++) {
                this.robotMessagesContainer.GetChild(j).gameObject.SetActive(j == i);
            }

            yield return new WaitForSeconds(this.minimumTimeForRobotMessage);

            // Polled each frame only after the minimum wait, so a click made during that wait is
            // ignored.
            while (!Input.GetMouseButtonDown(0)) {
                yield return null;
            }
        }
        this.robotFinisheldTalking = true;
        this.robot.SetActive(false);
    }

    /// <summary>
    /// Clicks do nothing until every robot message has been shown.
    /// </summary>
    public void OnCloseButtonClicked() {
        if (this.robotFinisheldTalking) {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// The GameObject name is the PlayerData flag key.
    /// </summary>
    public bool WasSeen() {
        return PlayerData.GetFlagStatus(this.name);
    }

    public void SetSeen() {
        PlayerData.SetFlagStatus(this.name, true);
    }

    /// <summary>
    /// Subclasses add scene checks on top of this unseen test.
    /// </summary>
    public virtual bool ShouldShowForScene(Scene scene) {
        return !WasSeen();
    }

    public GameMechanicTutorial CreateInstance() {
        return ObjectUtility.CreateInstance(this);
    }

    /// <summary>
    /// Any destruction, not only the close button, marks the tutorial as seen.
    /// </summary>
    void OnDestroy() {
        this.SetSeen();
        this.DisposeCurrentScene();
    }
}
