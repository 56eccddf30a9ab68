// Stand-in for Unity's UnityEngine.Mathf.
using System;

namespace UnityEngine;

public struct Mathf
{
    public const float Infinity = float.PositiveInfinity;
    public const float Deg2Rad = (float)Math.PI * 2f / 360f;
    public const float Rad2Deg = 1f / Deg2Rad;
    public static readonly float Epsilon = float.Epsilon;

    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Abs(float f) => Math.Abs(f);
    public static int Abs(int value) => Math.Abs(value);
    public static float Min(float a, float b) => a < b ? a : b;
    public static int Min(int a, int b) => a < b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static int Max(int a, int b) => a > b ? a : b;
    public static float Round(float f) => (float)Math.Round(f);
    public static int RoundToInt(float f) => (int)Math.Round(f);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
    public static float PingPong(float t, float length) => length - Math.Abs(t - (float)Math.Floor(t / (length * 2f)) * length * 2f - length);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + (target - current >= 0f ? 1f : -1f) * maxDelta;
}
