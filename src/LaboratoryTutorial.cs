/*
 * Scripted laboratory tutorial run by one coroutine while the object is enabled. It steps through
 * info texts on taps, makes the player drag "profesor" into the left vessel and "hela" into the
 * right, points at the buy button until ConfirmButtonClicked is called, waits for the unlock popup
 * to close, then explains the book button. While enabled it blocks the listed behaviours, listens
 * to the lab machine's state changes and sets the mutation cost to zero; OnDisable undoes all
 * three and lifts the machine's restrictions.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LaboratoryTutorial : MonoBehaviour 
{
    [Header("Options")]
    public AnimationCurve fingerDragEasing;
    public float fingerDragDuration = 1.0f;

    [Header("References")]
    public GameObject[] infoTexts;
    public GameObject[] infoTextsBook;
    public RectTransform finger;
    public GameObject gradient;
    public GameObject machine;
    public MonoBehaviour[] behavioursToBlock;
    public Transform charactersBar;
    public Transform leftVessel;
    public Transform rightVessel;
    public GameObject screenBlocker;
    public LaboratoryMachine labMachine;
    public ScrollRect scroller;
    public MovementTutorialFinger tapper;
    public RectTransform buyButton;
    public UIPanelLaboratory laboratory;
    public ImageEffectHighlighter highlighter;
    public UIWidget bookButton;

    string leftCharacterName;
    string rightCharacterName;

    Coroutine fingerDragRoutine;
    bool confirmButtonClicked = false;

    /// <summary>
    /// Holds the resolver's cost saved in OnEnable; the initial value is replaced before it is ever
    /// restored.
    /// </summary>
    int oldMutationCost = 15;

    /// <summary>
    /// Receives the vessel contents from the machine; the selection step polls these two names.
    /// </summary>
    void OnMachineStateChanged(string leftCharacter, string rightCharacter)
    {
        leftCharacterName = leftCharacter;
        rightCharacterName = rightCharacter;
    }

    /// <summary>
    /// Repeats forever, each pass moving the finger from startPos to endPos over fingerDragDuration
    /// as shaped by the easing curve, then jumping back; with a duration of 1, the curve is sampled
    /// at 0.5 after 0.5 s.
    /// </summary>
    IEnumerator FingerDragCharacter(Vector3 startPos, Vector3 endPos)
    {
        while (true)
        {
            float time = 0;

            while (time < fingerDragDuration)
            {
                time = Mathf.MoveTowards(time, fingerDragDuration, Time.deltaTime);
                finger.transform.position = Vector3.Lerp(startPos, endPos, fingerDragEasing.Evaluate(time / fingerDragDuration));

                yield return null;
            }
        }
    }

    void StartFingerDragAnimation(Vector3 startPos, Vector3 endPos)
    {
        finger.gameObject.SetActive(true);

        // Stopping the previous routine keeps two drags from fighting over the finger position.
        if (fingerDragRoutine != null)
        {
            StopCoroutine(fingerDragRoutine);
        }

        fingerDragRoutine = StartCoroutine(FingerDragCharacter(startPos, endPos));
    }

    void StartFingerTapAnimation(Vector3 position)
    {
        finger.gameObject.SetActive(true);

        // The drag loop never ends on its own, so it must be stopped before the finger is parked
        // for tapping.
        if (fingerDragRoutine != null)
        {
            StopCoroutine(fingerDragRoutine);
        }

        finger.transform.position = position;

        tapper.enabled = true;
    }

    IEnumerator TutorialCoordinator()
    {
        machine.SetActive(true);
        screenBlocker.SetActive(true);

        foreach(var info in infoTexts)
        {
            info.SetActive(true);

            // The half-second delay keeps the tap that dismissed one text from also dismissing the
            // next.
            yield return new WaitForSeconds(0.5f);

            while(!Input.GetMouseButtonDown(0))
            {
                yield return null;
            }

            info.SetActive(false);
        }

        // The last text closes on a frame where the button is down, so this usually passes at
        // once; with no info texts it waits for a press.
        while(!Input.GetMouseButton(0))
        {
            yield return null;
        }
        
        screenBlocker.SetActive(false);
        // Scrolling is disabled so the character widgets stay where the finger animation expects
        // them.
        scroller.enabled = false;
        machine.SetActive(false);
        gradient.SetActive(false);

        yield return WaitForCharactersSelection();

        StartFingerTapAnimation(buyButton.position);

        while(!confirmButtonClicked)
        {
            yield return null;
        }
        
        tapper.gameObject.SetActive(false);

        // The tutorial resumes only once the unlock popup is no longer active.
        var popup = GlobalCanvas.GetPanel<LaboratoryCharacterUnlockedScreen>(UIPanelID.CharacterUnlocked);

        while (popup.gameObject.activeInHierarchy)
        {
            yield return null;
        }

        machine.SetActive(true);
        screenBlocker.SetActive(true);
        
        foreach (var info in infoTextsBook)
        {
            info.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            while (!Input.GetMouseButtonDown(0))
            {
                yield return null;
            }

            info.SetActive(false); 
            // Each dismissed book text turns the highlighter on and replaces its spot with one
            // over the book button.
            highlighter.gameObject.SetActive(true);
            highlighter.entries.Clear();
            highlighter.AddHighlightPoint(bookButton.GetViewportPosition(), 0.2f, 1.25f);
        }

        while (!Input.GetMouseButton(0))
        {
            yield return null;
        }

        screenBlocker.SetActive(false);
        highlighter.gameObject.SetActive(false);
        // Deactivating the object runs OnDisable, which restores the blocked behaviours, the
        // machine permissions and the mutation cost.
        gameObject.SetActive(false);
        laboratory.Initialize();
        scroller.enabled = true;
    }

    public void ConfirmButtonClicked()
    {
        confirmButtonClicked = true;
    }

    /// <summary>
    /// Restricts the machine to one character and one vessel at a time, moving on only after the
    /// machine reports a name for that vessel.
    /// </summary>
    IEnumerator WaitForCharactersSelection()
    {
        // Removing characters is blocked so a step cannot be undone partway through.
        labMachine.canRemoveCharacters = false;

        var profesor = charactersBar.Find("profesor");
        var hela = charactersBar.Find("hela");

        labMachine.characterIDFilter = new List<string> { "profesor" };
        labMachine.canUseRightVessel = false;
        labMachine.canUseLeftVessel = true;

        StartFingerDragAnimation(profesor.position, leftVessel.position);

        while(string.IsNullOrEmpty(leftCharacterName))
        {
            yield return null;
        }

        labMachine.canUseRightVessel = true;
        labMachine.canUseLeftVessel = false;
        labMachine.characterIDFilter = new List<string> { "hela" };

        StartFingerDragAnimation(hela.position, rightVessel.position);

        while (string.IsNullOrEmpty(rightCharacterName))
        {
            yield return null;
        }
    }

    /// <summary>
    /// Puts flags and visuals back to their starting state; the names must be null for the
    /// selection waits to block.
    /// </summary>
    void ResetWidgets()
    {
        confirmButtonClicked = false;

        leftCharacterName = null;
        rightCharacterName = null;

        gradient.SetActive(true);
        finger.gameObject.SetActive(false);

        foreach (var info in infoTexts)
        {
            info.SetActive(false);
        }

        machine.SetActive(false);
        screenBlocker.SetActive(true);

        tapper.enabled = false;
        highlighter.gameObject.SetActive(false);
    }

    void FreeLaboratory()
    {
        labMachine.canUseLeftVessel = true;
        labMachine.canUseRightVessel = true;
        labMachine.canRemoveCharacters = true;
        // Replaces the tutorial's single-name filters with an empty list.
        labMachine.characterIDFilter = new List<string>();

    }

    void BlockBehaviours()
    {
        foreach (var behaviour in behavioursToBlock)
        {
            behaviour.enabled = false;
        }
    }

    void UnblockBehaviours()
    {
        foreach (var behaviour in behavioursToBlock)
        {
            behaviour.enabled = true;
        }
    }

    void OnEnable()
    {
        // The cost is saved before being zeroed so OnDisable can put it back.
        oldMutationCost = Singleton<MutationCharacterResolver>.self.mutationConst;
        Singleton<MutationCharacterResolver>.self.mutationConst = 0;

        // The coroutine runs up to its first wait before the behaviours are blocked and the
        // machine event is hooked.
        StartCoroutine(TutorialCoordinator());

        BlockBehaviours();
        labMachine.OnMachineStateChanged += OnMachineStateChanged;

        // The tapper stays off until the buy-button step turns it on.
        tapper.enabled = false;
    }

    void OnDisable()
    {
        UnblockBehaviours();
        FreeLaboratory();
        screenBlocker.SetActive(false);

        labMachine.OnMachineStateChanged -= OnMachineStateChanged;
        Singleton<MutationCharacterResolver>.self.mutationConst = oldMutationCost;
    }
}
