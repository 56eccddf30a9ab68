// Stand-in for Unity's UnityEngine.Random.
using System;

namespace UnityEngine;

public static class Random
{
    private static readonly System.Random generator = new System.Random();

    /// <summary>
    /// System.Random stays below 1 before the cast, whereas Unity's value can return exactly 1.
    /// </summary>
    public static float value => (float)generator.NextDouble();

    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

    public static int Range(int minInclusive, int maxExclusive)
    {
        if (minInclusive == maxExclusive)
            return minInclusive;
        if (minInclusive < maxExclusive)
            return generator.Next(minInclusive, maxExclusive);
        return generator.Next(maxExclusive + 1, minInclusive + 1);
    }

    public static Vector2 insideUnitCircle
    {
        get
        {
            double angle = generator.NextDouble() * 2.0 * Math.PI;
            double radius = Math.Sqrt(generator.NextDouble());
            return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
        }
    }
}
