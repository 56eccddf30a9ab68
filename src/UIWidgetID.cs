/// <summary>
/// Names each widget that a UIWidgetEntry can pair with a UIWidget.
/// </summary>
public enum UIWidgetID
{
    PauseButton,
    SettingsButton,
    LaboratoryButton,
    ReturnToMapButton,
    Bolts,
    Vials,
    WorldTransfer
}
