/// <summary>
/// Names each panel that a UIPanelEntry can pair with a UIPanel.
/// </summary>
public enum UIPanelID
{
    Pause,
    Settings,
    Laboratory,
    CharacterUnlocked,
    AllPack,
    AllWorlds
}
