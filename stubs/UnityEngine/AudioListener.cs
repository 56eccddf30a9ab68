// Stand-in for Unity's UnityEngine.AudioListener (engine not available here).
namespace UnityEngine;

public class AudioListener : Behaviour
{
    public static float volume = 1f;
    public static bool pause;
}
