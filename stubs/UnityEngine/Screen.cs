// Stand-in for Unity's UnityEngine.Screen: a fixed portrait phone screen.
namespace UnityEngine;

public sealed class Screen
{
    public static int width => 1080;
    public static int height => 1920;
}
