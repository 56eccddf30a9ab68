/*
 * Shows only the child whose name matches the current language ID and hides its siblings,
 * reapplying on every OnLanguageChanged event while enabled.
 */
using System.Collections;
using UnityEngine;

public class LocalizedChildren : MonoBehaviour {

    protected void OnEnable() {
        LocalizationManager.OnLanguageChanged += OnLanguageChanged;
        StartCoroutine(DelayedInit());
    }

    protected void OnDisable() {
        LocalizationManager.OnLanguageChanged -= OnLanguageChanged;
    }

    private IEnumerator DelayedInit() {
        // The first selection waits until the end of the frame after enabling, rather than running
        // inside OnEnable.
        yield return new WaitForEndOfFrame();

        SetLanguage(Singleton<LocalizationManager>.self.GetCurrentLanguage());
    }

    public Transform FindChildWithName(string name) {
        foreach (Transform child in transform) {
            if (child.name.ToUpper() == name.ToUpper()) {
                return child;
            }
        }
        return null;
    }

    public void SetLanguage(LocalizationManager.Language language) {
        // there are at least one children
        if (transform.childCount > 0) {
            int transformIndex = 0;
            // Names are compared case-insensitively; for children "ENG" and "SPA" and ID "spa",
            // index 1 stays active. With no match the index stays 0, so the first child is shown.
            Transform newLanguageChild = FindChildWithName(language.ID);
            if (newLanguageChild != null) {
                transformIndex = newLanguageChild.GetSiblingIndex();
            }

            for (int i = 0; i < transform.childCount; ++i) {
                transform.GetChild(i).gameObject.SetActive(i == transformIndex);
            }
        }
    }

    private void OnLanguageChanged(LocalizationManager.Language language) {
        SetLanguage(language);
    }
}
