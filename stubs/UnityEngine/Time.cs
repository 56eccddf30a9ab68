// Stand-in for Unity's UnityEngine.Time, driven by Host.Frame at 60 frames per second (engine not available here).
namespace UnityEngine;

public class Time
{
    internal const float k_FrameTime = 1f / 60f;

    internal static double s_Time;
    internal static double s_UnscaledTime;
    internal static double s_FixedTime;
    internal static float s_DeltaTime;
    internal static float s_UnscaledDeltaTime;
    internal static bool s_InFixedStep;

    public static float time => (float)(s_InFixedStep ? s_FixedTime : s_Time);

    public static float deltaTime => s_InFixedStep ? fixedDeltaTime : s_DeltaTime;

    public static float unscaledTime => (float)s_UnscaledTime;

    public static float unscaledDeltaTime => s_UnscaledDeltaTime;

    public static float fixedTime => (float)s_FixedTime;

    public static float fixedDeltaTime { get; set; } = 0.02f;

    public static float timeScale { get; set; } = 1f;

    public static int frameCount { get; private set; }

    public static float realtimeSinceStartup => (float)s_UnscaledTime;

    internal static void BeginFrame()
    {
        frameCount++;
        s_UnscaledDeltaTime = k_FrameTime;
        s_DeltaTime = k_FrameTime * timeScale;
        s_Time += s_DeltaTime;
        s_UnscaledTime += k_FrameTime;
    }

    internal static bool BeginFixedStep()
    {
        if (fixedDeltaTime <= 0f || s_FixedTime + fixedDeltaTime > s_Time + 1e-7)
            return false;
        s_FixedTime += fixedDeltaTime;
        s_InFixedStep = true;
        return true;
    }

    internal static void EndFixedStep() => s_InFixedStep = false;

    internal static void Reset()
    {
        s_Time = s_UnscaledTime = s_FixedTime = 0;
        s_DeltaTime = s_UnscaledDeltaTime = 0f;
        s_InFixedStep = false;
        frameCount = 0;
        timeScale = 1f;
        fixedDeltaTime = 0.02f;
    }
}
