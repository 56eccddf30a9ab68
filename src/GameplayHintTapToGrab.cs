/*
 * Dialog hint that, when enabled, turns on its tutorial object and adds a large highlight spot
 * over the viewport position of the world origin.
 */
using UnityEngine;

public class GameplayHintTapToGrab : GameplayDialogHint
{
    public GameObject tutorial;
    public ImageEffectHighlighter highlighter;

    void HighlightMap()
    {
        var mapPosition = Singleton<CameraControler>.self.targetCamera.WorldToViewportPoint(Vector3.zero);
        // Entries are not cleared here, so this spot is added to whatever the highlighter already
        // holds.
        highlighter.AddHighlightPoint(mapPosition, 0.6f, 1.05f);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        tutorial.SetActive(true);
        HighlightMap();
    }
}
