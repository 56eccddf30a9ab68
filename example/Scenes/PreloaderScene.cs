/*
 * Builds the preloader scene: a main camera, a canvas whose Preloader component is wired to a
 * background, a hidden player model, a loading bar, status labels, a play button and an overlay. A
 * second canvas holding an overlay fader is built inactive and handed to the preloader.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    static void BuildPreloader()
    {
        CameraNode("Main Camera", null, "MainCamera");

        Canvas canvas = CanvasNode("PreloaderCanvas", null);
        Preloader preloader = canvas.gameObject.AddComponent<Preloader>();
        preloader.cloudWaitTimeout = 2.5f;

        Picture("Background", canvas.transform);
        // The player model starts inactive.
        preloader.playerModel = Inactive(Picture("PlayerModel", canvas.transform).gameObject);

        GameObject bar = UINode("LoadingBar", canvas.transform);
        Picture("Frame", bar.transform);
        preloader.loadingBar = bar.AddComponent<UILoadingBar>();
        // The bar keeps the Fill image's RectTransform, which UILoadingBar uses as its fill.
        preloader.loadingBar.fillTransform = Picture("Fill", bar.transform).rectTransform;

        preloader.loadingIndicator = Label("LoadingIndicator", canvas.transform, "LOADING...").gameObject;
        preloader.cloudSynchroInfo = Label("CloudInfo", canvas.transform, "SYNCHRONISING WITH THE CLOUD...").gameObject;
        preloader.playButton = ButtonNode("PlayButton", canvas.transform, preloader, "OnPlayButtonClicked", "PLAY");

        preloader.overlay = Overlay("Overlay", canvas.transform, Color.white);

        Canvas faderCanvas = CanvasNode("OverlayFader", null);
        // The fader canvas starts inactive. Its overlay is white with alpha 0, so it is
        // transparent until the fader runs with a 1 delay-free duration after a 0.5 delay.
        faderCanvas.gameObject.SetActive(false);
        UIOverlayFader fader = faderCanvas.gameObject.AddComponent<UIOverlayFader>();
        fader.targetGraphic = Overlay("Overlay", faderCanvas.transform, new Color(1, 1, 1, 0));
        fader.duration = 1f;
        fader.delay = 0.5f;
        preloader.overlayFader = fader;
    }
}
