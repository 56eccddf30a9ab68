/// <summary>
/// Holds the active skin ID, which can only be changed through SetActiveSkin.
/// </summary>
public static class Skinable
{
    public static string activeSkinID { get; private set; }

    public static void SetActiveSkin(string skinID)
    {
        activeSkinID = skinID;
    }
}
