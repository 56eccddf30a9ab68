/*
 * Sets up localized labels and the language chooser in the settings panel.
 */
using System.Reflection;
using UnityEngine;

public static partial class Game
{
    /// <summary>
    /// Looked up once by reflection. If the private field is renamed, GetField returns null and
    /// every later SetValue throws NullReferenceException.
    /// </summary>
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
        // ButtonNode gets no target here; instead a persistent listener passes the language code,
        // "ENG" or "POL", to the chooser.
        ButtonNode("EnglishButton", node.transform, null, null, "ENGLISH").onClick.AddPersistentListener(chooser, "OnLanguageButtonClicked", "ENG");
        ButtonNode("PolishButton", node.transform, null, null, "POLSKI").onClick.AddPersistentListener(chooser, "OnLanguageButtonClicked", "POL");

        GameObject flag = UINode("Flag", node.transform, typeof(LocalizedChildren));
        // The flag children are named after the same codes the buttons pass.
        Picture("ENG", flag.transform);
        Picture("POL", flag.transform);
    }
}
