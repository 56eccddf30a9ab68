/// <summary>
/// Button states: normal or pressed.
/// </summary>
public enum UIButtonState
{
    Normal,
    Pressed
}
