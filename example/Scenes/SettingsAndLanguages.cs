using System.Reflection;
using UnityEngine;

// The language buttons of the settings panel: SetCurrentLanguage takes a Language, which a button can't pass.
public class LanguageChooser : MonoBehaviour
{
    public void Choose(string languageID)
    {
        LocalizationManager.SetCurrentLanguage(LocalizationManager.self.GetAllLanguages().Find(x => x.ID == languageID));
    }
}

public static partial class Game
{
    static readonly FieldInfo localizedTextID = typeof(UILocalizedText).GetField("textID", BindingFlags.NonPublic | BindingFlags.Instance);

    // Sets the serialized text id as a scene file would; the text itself comes on OnEnable.
    static UILocalizedText LocalLabel(string name, Transform parent, string textID)
    {
        UILocalizedText label = UINode(name, parent).AddComponent<UILocalizedText>();
        localizedTextID.SetValue(label, textID);
        return label;
    }

    static void BuildLanguageButtons(Transform settingsPanel)
    {
        GameObject node = UINode("Languages", settingsPanel);
        LanguageChooser chooser = node.AddComponent<LanguageChooser>();
        ButtonNode("EnglishButton", node.transform, null, null, "ENGLISH").onClick.AddPersistentListener(chooser, "Choose", "ENG");
        ButtonNode("PolishButton", node.transform, null, null, "POLSKI").onClick.AddPersistentListener(chooser, "Choose", "POL");

        GameObject flag = UINode("Flag", node.transform, typeof(LocalizedChildren));
        Picture("ENG", flag.transform);
        Picture("POL", flag.transform);
    }
}
