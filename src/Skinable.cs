public static class Skinable
{
    public static void SetActiveSkin(string skinID)
    {
    }
}
