// Stand-in for Unity's UnityEngine.Input: key and mouse state of the current frame, scripted by Tap/PressKey/Hold.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Input
{
    private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
    private static readonly Queue<Action> s_Script = new Queue<Action>();
    private static bool s_MouseDown, s_MouseHeld;

    public static Vector3 mousePosition { get; private set; }

    public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
    public static bool GetMouseButton(int button) => button == 0 && s_MouseHeld;
    public static bool GetMouseButtonDown(int button) => button == 0 && s_MouseDown;

    // Mouse button 0 goes down (and is held) in the next frame and comes up in the frame after.
    public static void Tap()
    {
        s_Script.Enqueue(() => s_MouseDown = s_MouseHeld = true);
        s_Script.Enqueue(() => { });
    }

    // Mouse button 0 is held at the screen position during the next frame, and goes down in it when down is true.
    public static void Hold(Vector3 position, bool down) => s_Script.Enqueue(() => { mousePosition = position; s_MouseHeld = true; s_MouseDown = down; });

    // GetKeyDown is true for the key during the next frame.
    public static void PressKey(KeyCode key) => s_Script.Enqueue(() => s_KeysDown.Add(key));

    private static void Clear()
    {
        s_KeysDown.Clear();
        s_MouseDown = s_MouseHeld = false;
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
        mousePosition = Vector3.zero;
    }
}
