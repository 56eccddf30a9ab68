/*
 * Plays the intro Spine animation with a delayed explosion sound. Near the end it fades the
 * overlay to white and the background loop to silence, then loads the Preloader scene. Skip stops
 * all of that and runs a shorter fade scaled by how far the overlay has already faded.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IntroController : MonoBehaviour
{
    [Header("Settings")]
    public float overlayFadeDuration;

    [Header("References")]
    public Image overlay;
    public GameObject skipButton;

    public SkeletonGraphic introGraphic;
    public AudioSource explodeSource;
    public AudioSource backgroundLoop;

    bool skipping;

    public float fadeOffset = 0.5f;
    public float explodeOffset = 2;

    void Start()
    {
        Application.targetFrameRate = 120;
        QualitySettings.vSyncCount = 0;

        StartCoroutine(AnimationRoutine());
    }

    void LoadPreloader()
    {
        SceneManager.LoadScene("Preloader");
    }

    IEnumerator LoopFadeOut(float duration)
    {
        float time = 0;

        while (time < duration)
        {
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            backgroundLoop.volume = 1 - (time / duration);

            yield return null;
        }
    }

    float GetAnimationDuration(string animationName)
    {
        var data = introGraphic.skeletonDataAsset.GetSkeletonData(true);
        var animation = data.FindAnimation(animationName);

        if(animation != null)
        {
            // Divides by timeScale to get real seconds; for example, a 4 s animation at timeScale
            // 2 takes 2 s. An unknown animation name gives 0.
            return animation.Duration / introGraphic.timeScale;
        }

        return 0;
    }

    IEnumerator FadeOverlay(float duration)
    {
        float time = 0;
        Color startColor = overlay.color;

        while(time < duration)
        {
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            overlay.color = Color.Lerp(startColor, Color.white, time / duration);

            yield return null;
        }
    }

    IEnumerator AnimationRoutine()
    {
        explodeSource.clip.LoadAudioData();

        // The graphic stays frozen for 0.25 s, and the sound is delayed by the same offset. With
        // explodeOffset 2 the explosion plays 2.25 s in, which is 2 s after the animation starts
        // moving.
        float animationOffset = 0.25f;

        explodeSource.PlayDelayed(explodeOffset + animationOffset);
        introGraphic.freeze = true;

        yield return new WaitForSeconds(animationOffset);

        introGraphic.freeze = false;

        float animationDuration = GetAnimationDuration("transfer");
        
        // The fade is timed to end fadeOffset seconds before the animation ends. For example, a 5
        // s animation with fadeOffset 0.5 and a 1 s fade waits 3.5 s, then fades for 1 s.
        yield return new WaitForSeconds(animationDuration - fadeOffset - overlayFadeDuration);

        StartCoroutine(LoopFadeOut(overlayFadeDuration));
        yield return FadeOverlay(overlayFadeDuration);

        LoadPreloader();
    }

    IEnumerator SkipRoutine()
    {
        // Scales the fade by the remaining alpha; for example, alpha 0.4 with a 1 s fade gives 0.6
        // s. FadeOverlay starts from the current colour.
        float fadeDuration = (1 - overlay.color.a) * overlayFadeDuration;

        StartCoroutine(LoopFadeOut(fadeDuration));
        yield return FadeOverlay(fadeDuration);

        LoadPreloader();
    }

    public void Skip()
    {
        if(skipping == false)
        {
            skipping = true;

            skipButton.SetActive(false);

            StopAllCoroutines();
            StartCoroutine(SkipRoutine());
        }
    }
}
