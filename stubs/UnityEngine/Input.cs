// Stand-in for Unity's UnityEngine.Input: key and mouse state of the current frame, scripted by Tap/PressKey (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Input
{
    private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
    private static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
    private static readonly bool[] s_MouseDown = new bool[3];
    private static readonly bool[] s_MouseHeld = new bool[3];
    private static readonly bool[] s_MouseUp = new bool[3];
    private static readonly Queue<Action> s_Script = new Queue<Action>();
    private static Vector3 s_MousePosition;

    public static Vector3 mousePosition => s_MousePosition;

    public static int touchCount => 0;

    public static bool GetKeyDown(KeyCode key) => IsMouse(key) ? GetMouseButtonDown(key - KeyCode.Mouse0) : s_KeysDown.Contains(key);

    public static bool GetKey(KeyCode key) => IsMouse(key) ? GetMouseButton(key - KeyCode.Mouse0) : s_KeysHeld.Contains(key);

    public static bool GetMouseButton(int button) => button >= 0 && button < 3 && s_MouseHeld[button];

    public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && s_MouseDown[button];

    public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && s_MouseUp[button];

    // Mouse button 0 goes down (and is held) in the next frame and comes up in the frame after.
    public static void Tap()
    {
        s_Script.Enqueue(() => s_MouseDown[0] = s_MouseHeld[0] = true);
        s_Script.Enqueue(() => s_MouseUp[0] = true);
    }

    // GetKeyDown and GetKey are true for the key during the next frame.
    public static void PressKey(KeyCode key)
    {
        s_Script.Enqueue(() =>
        {
            s_KeysDown.Add(key);
            s_KeysHeld.Add(key);
        });
    }

    public static void SetMousePosition(Vector3 position) => s_MousePosition = position;

    private static bool IsMouse(KeyCode key) => key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2;

    private static void Clear()
    {
        s_KeysDown.Clear();
        s_KeysHeld.Clear();
        Array.Clear(s_MouseDown, 0, 3);
        Array.Clear(s_MouseHeld, 0, 3);
        Array.Clear(s_MouseUp, 0, 3);
    }

    internal static void NextFrame()
    {
        Clear();
        if (s_Script.Count > 0)
            s_Script.Dequeue()();
    }

    internal static void ResetState()
    {
        Clear();
        s_Script.Clear();
        s_MousePosition = Vector3.zero;
    }
}
