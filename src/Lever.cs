/*
 * Two-state switch that flips while interactable, either when anything enters its trigger (with a
 * sound) or when the flip is called as an impulse procedure. Each flip swaps the Spine animation,
 * fires the matching impulse event and records the new state. The interactable setters tint the
 * skeleton, and the connection dot copies the indicator color and visibility.
 */
using Brinonex;
using UnityEngine;
using Spine.Unity;
public class Lever : ImpulseSender
{
    public enum LeverState
    {
        On,
        Off
    }

    [Header("References")]
    [BrinonexNonSerialized] public SkeletonAnimation skeleton;
    [BrinonexNonSerialized] public SpriteRenderer connectionDot;

    [ImpulseEvent("Włączane kiedy wajcha przechodzi z pozycji górnej do bocznej.")]
    public System.Action OnTurnedOn;
    [ImpulseEvent("Włączane kiedy wajcha przechodzi z pozycji bocznej do górnej")]
    public System.Action OnTurnedOff;
    [Header("Settings")]
    public string turnOnAnimation = "in";
    public string turnOffAnimation = "out";
    /// <summary>
    /// ToggleState reads this to choose the direction; Initialize plays the off animation, which
    /// matches the Off default.
    /// </summary>
    public LeverState turnedState = LeverState.Off;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isInteractable)
        {
            Sound.PlaySFX("lever_activated");
            ToggleState();
        }
    }
    public override void Initialize()
    {
        base.Initialize();
        skeleton.SetAnimationAndReset(turnOffAnimation, 1);
    }
    [ImpulseProcedure]
    public void SetTurnedOn()
    {
        if (isInteractable)
        {
            skeleton.AnimationName = turnOnAnimation;
            InvokeEvent(OnTurnedOn);
            // The state is set after the event fires, so OnTurnedOn handlers still read Off.
            turnedState = LeverState.On;
        }
    }
    [ImpulseProcedure]
    public void SetTurnedOff()
    {
        if (isInteractable)
        {
            skeleton.AnimationName = turnOffAnimation;
            InvokeEvent(OnTurnedOff);
            turnedState = LeverState.Off;
        }
    }

    [ImpulseProcedure]
    void ToggleState()
    {
        if (turnedState == LeverState.On)
        {
            SetTurnedOff();
        }
        else
        {
            SetTurnedOn();
        }
    }

    public override void SetInteractable()
    {
        base.SetInteractable();
        skeleton.Initialize(false);

        skeleton.skeleton.SetColor(Color.white);
    }
    public override void SetNoninteractable()
    {
        base.SetNoninteractable();
        skeleton.Initialize(false);

        skeleton.skeleton.SetColor(ColorExtensions.sceneBackgroundColor);
    }

    public override void SetConnectionIndicatorColor(Color color)
    {
        base.SetConnectionIndicatorColor(color);
        connectionDot.color = color;
    }
    public override void SetConnectionIndicatorState(bool active)
    {
        connectionDot.gameObject.SetActive(active);
    }
}
