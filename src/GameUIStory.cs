/*
 * Drives the story-mode game UI by switching between the in-game overlay and the win, lose and
 * continue panels, passing level data and button callbacks on to each panel's Open. Showing a win
 * or lose panel always hides the overlay first. Every frame, Update checks the Escape key, which
 * opens the global pause only while none of the continue, lose or win panels is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameUIStory : MonoBehaviour {
    [Header("References")]
    public Canvas canvas;
    public UISummaryScreenLooseStory loosePanel;
    public UISummaryScreenWinStory winPanel;
    public UIGameOverlayStory overlay;
    public UIPanelContinue continuePanel;
    public UIPanelCollectLeftoverBolts collectBoltsPanel;

    public void SetCanvasCamera(Camera camera)
    {
        canvas.worldCamera = camera;
    }

    public void HideOverlay()
    {
        overlay.gameObject.SetActive(false);
    }

    public void ShowOverlay()
    {
        overlay.gameObject.SetActive(true);
    }

    /// <summary>
    /// Turns off the win and lose panels and the overlay; the continue panel is left as it is.
    /// </summary>
    public void HideEverything()
    {
        winPanel.gameObject.SetActive(false);
        loosePanel.gameObject.SetActive(false);
        overlay.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the overlay's bolt widget and sets the vial bar to zero with no animation.
    /// </summary>
    public void InitializeWidgets()
    {
        overlay.boltsWidget.Initialize();
        overlay.vialProgressBar.SetValueImmediately(0);
    }

    public void ShowWinPanel(UISummaryScreenWinStory.OpenData data)
    {
        HideOverlay();
        winPanel.Open(data);
    }

    public void ShowLoosePanel(int levelIndex, int worldIndex, int currentBolts, int maxBolts, int currentVials, int maxVials, System.Action onRestartButtonClicked, System.Action onSkipButtonClicked)
    {
        HideOverlay();
        loosePanel.Open(levelIndex, worldIndex, currentBolts, maxBolts, currentVials, maxVials, onRestartButtonClicked, onSkipButtonClicked);
    }

    public void UpdateVialsStatus(int current, int max)
    {
        overlay.SetVialsCount(current, max);
    }

    public void OnBackButtonClicked()
    {
        // Leaves the level by loading the MainMenu scene by name.
        SceneManager.LoadScene("MainMenu");
    }

    public void ShowContinuePanel(int vialsCost, System.Action<string> OnContinueSuccessful, System.Action OnContinueFailed)
    {
        continuePanel.Open(vialsCost, OnContinueSuccessful, OnContinueFailed);
    }

    /// <summary>
    /// Escape acts as the hardware back button; it is ignored while a result or continue panel is
    /// showing, so pause cannot open on top of them.
    /// </summary>
    protected void handleHardwareBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !continuePanel.gameObject.activeInHierarchy && !loosePanel.gameObject.activeInHierarchy && !winPanel.gameObject.activeInHierarchy)
        {
            Singleton<GlobalCanvas>.self.OnPauseButtonClicked();
        }
    }

    void Update()
    {
        handleHardwareBack();
    }
}
