/*
 * A uGUI Text whose content comes from the localization table by its stored text ID, refreshed
 * when enabled, when the ID changes and on each OnLanguageChanged event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocalizedText : Text {

    #region SerializedMembers
    [HideInInspector, SerializeField]
    private string textID;
    #endregion SerializedMembers

    public LocalizationManager managerOverride;

    /// <summary>
    /// An assigned managerOverride takes precedence over the singleton for every lookup.
    /// </summary>
    public LocalizationManager localizationManager {
        get {
            if (managerOverride != null) {
                return managerOverride;
            }
            return Singleton<LocalizationManager>.self;
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        LocalizationManager.OnLanguageChanged += OnLanguageChanged;
        SetLanguage(localizationManager.GetCurrentLanguage());
    }

    protected override void OnDisable() {
        base.OnDisable();
        LocalizationManager.OnLanguageChanged -= OnLanguageChanged;
    }

    public void SetLanguage(LocalizationManager.Language language) {
        // A missing ID or translation sets the visible text to the not-found marker rather than
        // leaving the old text.
        text = localizationManager.GetTextByLanguageID(textID, language.ID);
    }

    public void SetTextID(string id) {
        textID = id;
        SetLanguage(localizationManager.GetCurrentLanguage());
	}

	public string GetTextID() {
		return textID;
	}

	private void OnLanguageChanged(LocalizationManager.Language language) {
        SetLanguage(language);
    }

}
