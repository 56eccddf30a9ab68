/*
 * Draws a line with an arrowhead and grows it from zero toward a target length at a given speed.
 * Shoot returns the coroutine so callers can wait for it to finish.
 */
using UnityEngine;
using System.Collections;

public class LineShooter : MonoBehaviour {
    [Header("References")]
    public Transform line;
    public Transform arrowhead;

    [Header("Settings")]
    public float arrowheadOffset = 0.25f;

    public void DisableGraphics() {
        this.line.gameObject.SetActive(false);
        this.arrowhead.gameObject.SetActive(false);
    }

    public void SetLength(float length) {
        // Showing both objects here means any length change undoes an earlier DisableGraphics.
        this.line.gameObject.SetActive(true);
        this.arrowhead.gameObject.SetActive(true);
        this.line.localScale = new Vector3(1, length, 1);
        // The arrowhead sits at the same local Y value the line uses as its Y scale.
        this.arrowhead.localPosition = new Vector3(0, length, 0);
    }

    IEnumerator ShootRoutine(float length, float speed) {
        // The line stops short by arrowheadOffset: a length of 3 with an offset of 0.25 grows to
        // 2.75. A target of zero or less leaves a zero-length line.
        var targetLength = length - this.arrowheadOffset;
        var currentLength = 0f;
        this.SetLength(currentLength);
        while (currentLength < targetLength) {
            yield return null;
            currentLength = Mathf.MoveTowards(currentLength, targetLength, speed * TimeManager.deltaTimePlayer);
            this.SetLength(currentLength);
        }
    }

    public Coroutine Shoot(float length, float speed) {
        return StartCoroutine(this.ShootRoutine(length, speed));
    }
}
