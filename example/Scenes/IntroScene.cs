/*
 * Builds the intro scene. It creates GameSystems if none exists yet, then a camera and a canvas
 * whose IntroController receives its timing values, a single-animation Spine graphic, an overlay,
 * a skip button and two audio sources. The background loop starts playing as soon as the scene is
 * built.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    static void BuildIntro()
    {
        if (GameSystems.self == null)
            BuildGameSystems();

        CameraNode("Main Camera", null, "MainCamera");

        Canvas canvas = CanvasNode("IntroCanvas", null);
        IntroController intro = canvas.gameObject.AddComponent<IntroController>();
        intro.overlayFadeDuration = 0.5f;
        intro.fadeOffset = 0.5f;
        intro.explodeOffset = 1f;

        intro.introGraphic = UINode("IntroGraphic", canvas.transform).AddComponent<SkeletonGraphic>();
        // Uses the single-animation SpineData overload: one "transfer" animation of 2 seconds and
        // no skins.
        intro.introGraphic.skeletonDataAsset = SpineData("intro_SkeletonData", "transfer", 2f);
        intro.introGraphic.startingAnimation = "transfer";

        // The overlay is white with alpha 0, so it starts fully transparent.
        intro.overlay = Overlay("Overlay", canvas.transform, new Color(1, 1, 1, 0));
        intro.skipButton = ButtonNode("SkipButton", canvas.transform, intro, "Skip", "SKIP").gameObject;

        intro.explodeSource = Node("ExplodeSource", canvas.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        intro.explodeSource.clip = Clip("intro_explode");

        intro.backgroundLoop = Node("BackgroundLoop", canvas.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        intro.backgroundLoop.clip = Clip("intro_loop");
        intro.backgroundLoop.Play();
    }
}
