/*
 * Keeps the list of selectable languages and a table of translated strings, and stores the chosen
 * language ID in PlayerPrefs under the key "LAN". On Awake, and again before each read of the
 * current language, an unset key is filled from the device's system language, falling back to the
 * first list entry. Text lookups go from text ID to entry to per-language variation, and return
 * the not-found marker when either step misses. Changing language writes the key and raises
 * OnLanguageChanged so UI components can refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationManager : Singleton<LocalizationManager> {

    [System.Serializable]
    public class Language {
        // custom languages I can add new ones and they are gonna use a Custom Font to be displayed
        private static List<string> customFontLanguages = new List<string>() { "JAP", "KOR", "RUS" };

        public string ID;

        public Sprite icon;
        public SystemLanguage systemLanguage;
        public bool active = true;

        public bool IsValid() {
            return !string.IsNullOrEmpty(ID);
        }

        public bool IsValidAndActive() {
            return IsValid() && active;
        }

        public bool RequiresCustomFont() {
            return customFontLanguages.Contains(ID);
        }
    }

    [System.Serializable]
    public class LocalisedTextVariation {
        public string languageID;
        public string value;
    }

    [System.Serializable]
    public class LocalisedDictionaryEntry {
        public string ID;
        public List<LocalisedTextVariation> variations = new List<LocalisedTextVariation>();

        public string GetTextByLanguageID(string languageID) {
            // Linear search; with duplicate language IDs the first variation wins, and a missing
            // one yields the marker string.
            LocalisedTextVariation variation = variations.Find(x => x.languageID == languageID);
            return variation != null ? variation.value : TEXT_NOT_FOUND;
        }
        
    }

    [System.Serializable]
    public class LocalisedDictionary {

        public List<LocalisedDictionaryEntry> entries = new List<LocalisedDictionaryEntry>();
        public LocalisedDictionaryEntry FindText(string textID) {
            return entries.Find(x => x.ID == textID);
        }

        public string GetTextByLanguageID(string textID, string languageID) {
            LocalisedDictionaryEntry entry = FindText(textID);
            return entry != null ? entry.GetTextByLanguageID(languageID) : TEXT_NOT_FOUND;
        }
    }

    public static System.Action<Language> OnLanguageChanged;
    private const string TEXT_NOT_FOUND = "#TEXT_NOT_FOUND#";

    #region SerializedMembers
    [Header("Settings")]
    [SerializeField] 
    private List<Language> languages = new List<Language>();
    public LocalisedDictionary dictionary = new LocalisedDictionary();

    #endregion


    #region API
    public List<Language> GetValidAndActiveLanguages() {
        return languages.FindAll(x => x.IsValidAndActive());
    }
    public List<Language> GetAllLanguages() {
        return languages;
    }

    /// <summary>
    /// Copies IDs in entry order; duplicate IDs are kept.
    /// </summary>
    public string[] GetAllTextIDs() {
        string[] ids = new string[dictionary.entries.Count];
        for (int i = 0; i < dictionary.entries.Count; i++) {
            ids[i] = dictionary.entries[i].ID;
        }
        return ids;
    }

    public Language GetCurrentLanguage() {
        CheckSystemLanguage();
        string language = PlayerPrefs.GetString("LAN", string.Empty);
        Language foundLangauge = languages.Find(x => x.ID == language);
        if (foundLangauge != null) {
            return foundLangauge;
        }
        // A stored ID no longer in the list falls back to the first language; an empty list makes
        // this index throw.
        return languages[0];
    }

    public string GetTextByLanguageID(string textID, string languageID) {
        return dictionary.GetTextByLanguageID(textID, languageID);
    }

    public static string GetTextForCurrentLanguage(string textID) {
        return self.dictionary.GetTextByLanguageID(textID, self.GetCurrentLanguage().ID);
    }

    public static void SetCurrentLanguage(Language language) {
        // Only the ID must be non-empty, so an inactive language can still be stored and
        // announced.
        if (language != null && language.IsValid()) {
            PlayerPrefs.SetString("LAN", language.ID);
            if (OnLanguageChanged != null) {
                OnLanguageChanged(language);
            }
        }
    }
    #endregion

    private void CheckSystemLanguage() {
        string language = PlayerPrefs.GetString("LAN", string.Empty);
        if (language == string.Empty) {
            SystemLanguage currentLanguage = Application.systemLanguage;
            int index = languages.FindIndex(x => x.systemLanguage == currentLanguage);
            // A match at index 0 takes the else branch, which picks the same entry. If that
            // entry's ID is empty, SetCurrentLanguage stores nothing and this check repeats on
            // every GetCurrentLanguage call.
            if (index > 0) {
                SetCurrentLanguage(languages[index]);
            }
            else {
                // Default language
                SetCurrentLanguage(languages[0]);
            }
        }
    }

    protected override void Awake() {
        base.Awake();
        if (self == this) {
            CheckSystemLanguage();
        }
    }

}
