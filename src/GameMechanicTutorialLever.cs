/*
 * Shows the tutorial only when it is unseen and the scene holds both a Lever and a TrapBalk among
 * its children, inactive ones included.
 */
using UnityEngine;
using Brinonex;

public class GameMechanicTutorialLever : GameMechanicTutorialTimedReset {
    public override bool ShouldShowForScene(Scene scene) {
        if (base.ShouldShowForScene(scene)) {
            var lever = scene.GetComponentInChildren<Lever>(true);
            var trapBalk = scene.GetComponentInChildren<TrapBalk>(true);
            return base.ShouldShowForScene(scene) && lever != null && trapBalk != null;
        }
        return false;
    }
}
