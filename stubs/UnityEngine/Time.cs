// Stand-in for Unity's UnityEngine.Time, driven by Host.Frame at 60 frames per second; timeScale scales the game's clock, not the unscaled one.
namespace UnityEngine;

public class Time
{
    internal const float k_FrameTime = 1f / 60f;
    private const float k_FixedDeltaTime = 0.02f;

    internal static double s_Time;
    private static double s_FixedTime;
    private static float s_DeltaTime;
    private static bool s_InFixedStep;

    public static float time => (float)(s_InFixedStep ? s_FixedTime : s_Time);
    public static float deltaTime => s_InFixedStep ? k_FixedDeltaTime : s_DeltaTime;
    /// <summary>
    /// Always one sixtieth of a second here, unlike Unity, which measures the real time of each
    /// frame.
    /// </summary>
    public static float unscaledDeltaTime => k_FrameTime;
    /// <summary>
    /// Any value is stored here, unlike Unity, which rejects a negative time scale.
    /// </summary>
    public static float timeScale { get; set; } = 1f;
    public static int frameCount { get; private set; }

    internal static void BeginFrame()
    {
        frameCount++;
        s_DeltaTime = k_FrameTime * timeScale;
        s_Time += s_DeltaTime;
    }

    internal static bool BeginFixedStep()
    {
        if (s_FixedTime + k_FixedDeltaTime > s_Time + 1e-7)
            return false;
        s_FixedTime += k_FixedDeltaTime;
        s_InFixedStep = true;
        return true;
    }

    internal static void EndFixedStep() => s_InFixedStep = false;

    internal static void Reset()
    {
        s_Time = s_FixedTime = 0;
        s_DeltaTime = 0f;
        s_InFixedStep = false;
        timeScale = 1f;
        frameCount = 0;
    }
}
