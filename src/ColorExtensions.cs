/*
 * Gives a fixed background color, and a copy of any color with its alpha replaced.
 */
using UnityEngine;

public static class ColorExtensions {
    public static Color sceneBackgroundColor { get { return new Color(0.09019608f, 0.15686275f, 0.14117648f); } }

    public static Color AlphaModulated(this Color c, float alpha) {
        c.a = alpha;
        return c;
    }
}
