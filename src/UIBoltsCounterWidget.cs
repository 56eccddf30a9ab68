using System.Collections;
using UnityEngine;

/// <summary>
/// Label showing the saved total bolt count plus an adjustable offset. It refreshes whenever
/// enabled and can play a short scale pulse on demand.
/// </summary>
public class UIBoltsCounterWidget : UILabel {
    int offset = 0;
    Coroutine popRoutine = null;

    void OnEnable() {
        Initialize();
    }

    void SetBoltsCount(int count) {
        // For example, a saved total of 40 with an offset of 5 shows 45.
        SetText(count + offset);
    }

    public override void Initialize() {
        SetBoltsCount(PlayerData.GetTotalBoltsCount());
    }

    public void SetOffset(int offset) {
        this.offset = offset;
        Initialize();
    }

    IEnumerator PopAnimation(Vector3 startScale, Vector3 endScale) {
        float time;
        float duration = 0.1f;

        time = 0f;
        while (time < duration) {
            // Unscaled time keeps the pulse running while Time.timeScale is 0.
            time = Mathf.MoveTowards(time, duration, Time.unscaledDeltaTime);
            transform.localScale = Vector3.Lerp(startScale, endScale, (time / duration));
            yield return null;
        }

        time = 0f;
        while (time < duration) {
            time = Mathf.MoveTowards(time, duration, Time.unscaledDeltaTime);
            transform.localScale = Vector3.Lerp(endScale, startScale, (time / duration));
            yield return null;
        }
    }

    public void PlayPopAnimation() {
        if (popRoutine != null) {
            // Stopping the running pulse keeps two coroutines from writing the scale at once. The
            // new pulse restarts from scale 1, grows to 1.25 over 0.1 s, then shrinks back over
            // another 0.1 s.
            StopCoroutine(popRoutine);
        }

        popRoutine = StartCoroutine(PopAnimation(Vector3.one, Vector3.one * 1.25f));
    }
}
