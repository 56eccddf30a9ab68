/// <summary>
/// Shows the player's total vial count plus an adjustable offset, refreshes it on every
/// count-change event while enabled, and can play a short scale pop.
/// </summary>
public class UIVialsCounterWidget : UILabel {
    int offset = 0;
    UnityEngine.Coroutine popRoutine = null;

    void OnEnable() {
        PlayerData.OnVialsCountChanged += SetVialsCount;
        
        // Refreshes on enable, because changes made while the widget was disabled raised no event
        // here.
        Initialize();
    }
    
    void OnDisable() {
        PlayerData.OnVialsCountChanged -= SetVialsCount;
    }

    void SetVialsCount(int count) {
        // A total of 12 with an offset of -3 shows 9.
        SetText(count + offset);
    }

	public override void Initialize() {
        SetVialsCount(PlayerData.GetTotalVialsCount());
	}

    public void SetOffset(int offset) {
        this.offset = offset;
        Initialize();
    }
    
    System.Collections.IEnumerator PopAnimation(UnityEngine.Vector3 startScale, UnityEngine.Vector3 endScale) {
        float time;
        float duration = 0.1f;
        
        time = 0f;
        while (time < duration) {
            // Unscaled time keeps the pop running when the time scale is 0. Each half lasts 0.1
            // seconds: the widget grows to 1.25 and then shrinks back.
            time = UnityEngine.Mathf.MoveTowards(time, duration, UnityEngine.Time.unscaledDeltaTime);
            transform.localScale = UnityEngine.Vector3.Lerp(startScale, endScale, (time / duration));
            yield return null;
        }

        time = 0f;
        while (time < duration) {
            time = UnityEngine.Mathf.MoveTowards(time, duration, UnityEngine.Time.unscaledDeltaTime);
            transform.localScale = UnityEngine.Vector3.Lerp(endScale, startScale, (time / duration));
            yield return null;
        }
    }
    
    public void PlayPopAnimation() {
        if (popRoutine != null) {
            // A pop in progress is cut short, and the new one starts again from scale 1.
            StopCoroutine(popRoutine);
        }

        popRoutine = StartCoroutine(PopAnimation(UnityEngine.Vector3.one, UnityEngine.Vector3.one * 1.25f));
    }
}
