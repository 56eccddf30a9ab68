using UnityEngine;

public class GameplayHintCollectBolts : GameplayDialogHint
{
    /// <summary>
    /// Highlighter used to mark the bolts and the player in the scene
    /// </summary>
    public ImageEffectHighlighter highlighter;

    private void HighlightPlayer()
    {
        // Half a unit above the player's pivot, converted to viewport coordinates from 0 to 1.
        Vector3 position = Singleton<CameraControler>.self.targetCamera.WorldToViewportPoint(Singleton<PlayerControler>.self.transform.position + new Vector3(0.0f, 0.5f, 0.0f));
        highlighter.AddHighlightPoint(position, 0.150f, 1.05f);
    }

    /// <summary>
    ///  Highlights all bolts in current level scene, ensure to call it after scene loads
    /// </summary>
    private void HighlightBolts()
    {
        CollectableBolt[] points = FindObjectsOfType<CollectableBolt>();
        foreach (CollectableBolt point in points)
        {
            Vector3 pos = Singleton<CameraControler>.self.targetCamera.WorldToViewportPoint(point.transform.position);
            highlighter.AddHighlightPoint(pos, 0.1f, 1.05f);
        }
    }

    /// <summary>
    /// Highlights are added after the base shows the first page. The bolts must already be in the
    /// scene.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        HighlightBolts();
        HighlightPlayer();
    }

    private void OnDisable()
    {
        // Destroys the highlighter component itself, along with its points, when the hint hides.
        Destroy(highlighter);
    }
}
