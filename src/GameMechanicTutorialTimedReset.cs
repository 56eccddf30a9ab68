/*
 * Loops the demo forever: spawn the character, let it run for resetTime seconds, rebuild the
 * scene, and repeat. The robot messages run alongside in a separate coroutine.
 */
using UnityEngine;
using System.Collections;
using Brinonex;

public class GameMechanicTutorialTimedReset : GameMechanicTutorial {
    [Header("Options")]
    public float resetTime = 8f;

    IEnumerator Sequence() {
        while (true) {
            yield return StartCharacterSpawnRoutine();
            StartCharacterMovement();
            yield return new WaitForSeconds(resetTime);
            this.InitializeScene();
        }
    }

    protected override void Awake() {
        base.Awake();
        StartCoroutine(Sequence());
        StartCoroutine(EnumerateRobotMessages());
    }
}
