/// <summary>
/// Relays overlay updates from gameplay to the referenced widgets and keeps no state of its own:
/// the level name goes to the board and the label, bolt pickups go to the bolts widget and vial
/// counts go to the progress bar.
/// </summary>
public class UIGameOverlayStory : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("References")]
    public UIBoltGameplayWidget boltsWidget;
    public UIProgressVial vialProgressBar;
    public UICurrentLevelBoard levelBoard;
    public UILabel levelNameLabel;

    public void SetLevelName(string name) {
        levelBoard.SetText(name);
        // A name of "7" shows as plain "7" on the board and as "LVL 7" on the label.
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
