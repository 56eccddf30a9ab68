/*
 * Dialog hint that rebuilds the highlighter's spots each time it is enabled: one over every
 * CollectableVial found in the scene and one over the player, each converted from world to
 * viewport coordinates through the camera controller's target camera.
 */
using UnityEngine;

public class GameplayHintCollectVials : GameplayDialogHint
{
    public ImageEffectHighlighter highlighter;

    void HighlightPlayer()
    {
        // Aims half a unit along the player's up vector rather than at its pivot.
        var playerPosition = Singleton<CameraControler>.self.targetCamera.WorldToViewportPoint(Singleton<PlayerControler>.self.transform.position + Singleton<PlayerControler>.self.transform.up * 0.5f);
        highlighter.AddHighlightPoint(playerPosition, 0.15f, 1.05f);
    }

    void HighlightVials()
    {
        var vials = FindObjectsOfType<CollectableVial>();
        foreach (var vial in vials)
        {
            var vialPosition = Singleton<CameraControler>.self.targetCamera.WorldToViewportPoint(vial.transform.position);
            highlighter.AddHighlightPoint(vialPosition, 0.1f, 1.05f);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Clearing first stops spots from an earlier showing from piling up.
        highlighter.entries.Clear();
        HighlightVials();
        HighlightPlayer();
    }

    void OnDisable()
    {

    }

}
