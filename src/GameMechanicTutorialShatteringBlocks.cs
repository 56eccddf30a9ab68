/*
 * Shows the tutorial only when it is unseen and the scene contains an ObstacleShatteringBlock,
 * active or inactive.
 */
using UnityEngine;
using Brinonex;

public class GameMechanicTutorialShatteringBlocks : GameMechanicTutorialTimedReset {
    public override bool ShouldShowForScene(Scene scene) {
        return base.ShouldShowForScene(scene) && scene.GetComponentInChildren<ObstacleShatteringBlock>(true) != null;
    }
}
