/*
 * Shows the timed-reset tutorial only when it is unseen and the scene holds both an active
 * CollectableKey and an active ObstacleGate among its children.
 */
using UnityEngine;
using Brinonex;

public class GameMechanicTutorialGatekey : GameMechanicTutorialTimedReset {
    public override bool ShouldShowForScene(Scene scene) {
        if (base.ShouldShowForScene(scene)) {
            var key = scene.GetComponentInChildren<CollectableKey>();
            var gate = scene.GetComponentInChildren<ObstacleGate>();
            return base.ShouldShowForScene(scene) && key != null && gate != null;
        }
        return false;
    }
}
