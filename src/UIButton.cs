/*
 * Drives an Animator integer parameter from pointer presses and releases. On press it also plays a
 * click sound from one of two groups, chosen by whether the Button is currently interactable, so a
 * non-interactable button still makes a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButton : UIWidget, IPointerDownHandler, IPointerUpHandler
{
    [Header("References - UIButton")]
    public Button button;
    public Animator animator;
    /// <summary>
    /// Holds the Animator.StringToHash id of animatorStateParameterName, set in Start.
    /// </summary>
    private int stateParameterIndex;

    [Header("Options - UIButton")]
    public bool playClickSound = true;

    [Header("Settings - UIButton")]
    public string clickSoundGroupNameInteractable = "ButtonClickNormal";
    public string clickSoundGroupNameNonInteractable = "ButtonClickError";
    public string animatorStateParameterName = "State";

    protected virtual void Start()
    {
        // Hashed once; changing animatorStateParameterName after Start has no effect.
        stateParameterIndex = Animator.StringToHash(animatorStateParameterName);

        SetAnimatorState(UIButtonState.Normal);
    }

    private void SetAnimatorState(UIButtonState state)
    {
        animator.SetInteger(stateParameterIndex, (int)state);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Pressed is set whether or not the button is interactable; only the sound group differs.
        SetAnimatorState(UIButtonState.Pressed);

        if (playClickSound)
        {
            // Play a sound here
            if (button.interactable)
            {
                Sound.PlaySFXRandomFromGroup(clickSoundGroupNameInteractable);
            }
            else
            {
                Sound.PlaySFXRandomFromGroup(clickSoundGroupNameNonInteractable);
            }
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // Returns to Normal on any release, wherever the pointer ends up.
        SetAnimatorState(UIButtonState.Normal);
    }

    protected virtual void Reset()
    {
        button = GetComponent<Button>();
    }
}
