using UnityEngine;

public static partial class Game
{
    static void BuildMainMenu()
    {
        CameraNode("Main Camera", null, "MainCamera");
        Canvas canvas = CanvasNode("WorldMapCanvas", null);
        Label("Title", canvas.transform, "WORLD MAP");
    }
}
