/*
 * Switches to the language whose ID matches the button's string argument; with no match, Find
 * yields the element type's default.
 */
using UnityEngine;

public class LanguageChooser : MonoBehaviour
{
    public void OnLanguageButtonClicked(string languageID)
    {
        LocalizationManager.SetCurrentLanguage(LocalizationManager.self.GetAllLanguages().Find(x => x.ID == languageID));
    }
}
