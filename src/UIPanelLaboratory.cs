/*
 * Drives the laboratory screen, where two unlocked characters are put into the machine's left and
 * right slots and mixed for a vial cost to try to unlock a third. Open rebuilds everything through
 * Initialize. The character bar gets one widget per available player model, the notebook gets one
 * row per known mutation, and the machine is re-initialized. While the panel is enabled, each
 * machine change recomputes which widgets can be mixed and whether the confirm button is active.
 * Confirming spends the vials, unlocks the outcome if it is new, rebuilds the screen, and opens
 * either the new-character panel or the failure screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanelLaboratory : UIPanel
{
    [Header("References")]
    public LaboratoryCharacterBar characterBar;
    public LaboratoryMachine machine;
    public LaboratoryConfirmButton confirmButton;
    public LaboratoryCharacterMutationFailedScreen mutationFailedScreen;
    public UINotebookPagesManager notebook;
    public LaboratoryTutorial tutorial;

    /// <summary>
    /// Holds one widget per available model and is refilled by InitializeCharacterBar.
    /// UpdateCharactersMixableState and OnCharacterClicked walk this list.
    /// </summary>
    List<LaboratoryCharacterWidget> characterWidgets = new List<LaboratoryCharacterWidget>();

    void InitializeCharacterBar()
    {
        characterBar.Clear();
        characterWidgets.Clear();

        string selectedCharacterID = PlayerData.GetSelectedCharacter();

        foreach (PlayerModel model in GameManager.self.avialablePlayerModels)
        {
            string characterID = model.characterID;
            // Locked characters still get a widget; OnCharacterClicked ignores clicks on them.
            bool locked = !PlayerData.IsNPCUnlocked(characterID);

            LaboratoryCharacterWidget widget = characterBar.AddCharacterWidget();
            widget.machine = machine;
            widget.fallbackHandler = characterBar.scorller;
            widget.Initialize(characterID, characterID, characterID == selectedCharacterID, locked, model.GetModelSkeletonDataAsset());
            // characterID is declared inside the loop, so each lambda captures its own ID rather
            // than the last one.
            widget.onClick.AddListener(() => OnCharacterClicked(characterID));

            characterWidgets.Add(widget);
        }

        characterBar.FocusCharacter(selectedCharacterID);
    }

    void InitializeNotebook()
    {
        List<LaboratoryPageRowInfo> rowInfos = new List<LaboratoryPageRowInfo>();

        foreach (MutationEntry mutation in Singleton<MutationCharacterResolver>.self.mutations)
        {
            LaboratoryPageRowInfo rowInfo = new LaboratoryPageRowInfo();
            // Expects every mutation to list at least two models; only the first two appear in the
            // row.
            rowInfo.leftCharacterID = mutation.models[0].characterID;
            rowInfo.leftCharacterActive = PlayerData.IsNPCUnlocked(rowInfo.leftCharacterID);
            rowInfo.rightCharacterID = mutation.models[1].characterID;
            rowInfo.rightCharacterActive = PlayerData.IsNPCUnlocked(rowInfo.rightCharacterID);
            rowInfo.outcomeCharacterID = mutation.outcome.characterID;
            rowInfo.outcomeCharacterActive = PlayerData.IsNPCUnlocked(rowInfo.outcomeCharacterID);

            rowInfos.Add(rowInfo);
        }

        UINotebookPage[] pages = notebook.GetComponentsInChildren<UINotebookPage>(true);
        // Pages are filled in the reverse of the order GetComponentsInChildren returns them, so
        // the last page found gets number 1 and the first rows.
        System.Array.Reverse(pages);

        int rowIndex = 0;
        for (int i = 0; i < pages.Length; i++)
        {
            // Each page takes as many rows as it has slots, capped by what remains. With 5 slots
            // per page and 12 infos, the pages get 5, 5 and 2 rows, and any further page gets an
            // empty range starting at 12.
            int rowsCount = Mathf.Min(pages[i].rows.Count, rowInfos.Count - rowIndex);
            pages[i].Initialize(rowInfos.GetRange(rowIndex, rowsCount));
            pages[i].SetPageNumber(i + 1, pages.Length);
            rowIndex += rowsCount;
        }

        notebook.InitializePages();
    }

    void UpdateCharactersMixableState()
    {
        string leftCharacterID = machine.GetLeftCharacterID();
        string rightCharacterID = machine.GetRightCharacterID();

        // With exactly one slot filled, only that character's partners count as mixable. With both
        // slots filled or neither, this stays null and each widget is judged by whether it has any
        // mutation at all.
        List<string> partnerMutations = null;
        if (leftCharacterID == null && rightCharacterID != null)
        {
            partnerMutations = MutationCharacterResolver.GetPossibleMutations(rightCharacterID);
        }
        else if (leftCharacterID != null && rightCharacterID == null)
        {
            partnerMutations = MutationCharacterResolver.GetPossibleMutations(leftCharacterID);
        }

        foreach (LaboratoryCharacterWidget widget in characterWidgets)
        {
            // Characters already in the machine keep their current drag and mixable state.
            if (widget.characterID == leftCharacterID || widget.characterID == rightCharacterID)
            {
                continue;
            }

            bool mixable = partnerMutations != null ?
                partnerMutations.Contains(widget.characterID) :
                MutationCharacterResolver.GetPossibleMutations(widget.characterID).Count > 0;

            widget.ResetDragState();
            widget.SetMixableState(mixable);
        }
    }

    bool CanMixCharacters()
    {
        return machine.GetLeftCharacterID() != null &&
               machine.GetRightCharacterID() != null &&
               PlayerData.GetTotalVialsCount() >= Singleton<MutationCharacterResolver>.self.mutationConst;
    }

    void UpdateConfirmButton()
    {
        confirmButton.SetCost(Singleton<MutationCharacterResolver>.self.mutationConst);
        confirmButton.SetActiveState(CanMixCharacters());
    }

    void OnMachineStateChanged(string leftCharacterID, string rightCharacterID)
    {
        UpdateCharactersMixableState();
        UpdateConfirmButton();
    }

    void OnCharacterClicked(string characterID)
    {
        if (!PlayerData.IsNPCUnlocked(characterID))
        {
            return;
        }

        PlayerData.SetSelectedCharacter(characterID);

        foreach (LaboratoryCharacterWidget widget in characterWidgets)
        {
            // Leaves exactly the clicked widget selected and deselects all others.
            widget.SetSelectedState(widget.characterID == characterID);
        }
    }

    public void OnConfirmButtonClicked()
    {
        // Stops a click while a slot is empty or vials are short, so the cost is never spent
        // without a mix.
        if (!CanMixCharacters())
        {
            return;
        }

        // A null outcome goes to the failure branch below, after the vials have already been
        // spent.
        string outcomeCharacterID = MutationCharacterResolver.ResolveMutationOutcome(machine.GetLeftCharacterID(), machine.GetRightCharacterID());
        int cost = Singleton<MutationCharacterResolver>.self.mutationConst;

        PlayerData.SetTotalVialsCount(PlayerData.GetTotalVialsCount() - cost);

        // An outcome that is already unlocked also counts as a failure: the vials stay spent and
        // the failure screen opens with the cost.
        if (outcomeCharacterID != null && !PlayerData.IsNPCUnlocked(outcomeCharacterID))
        {
            PlayerData.SetNPCUnlocked(outcomeCharacterID);
            // Rebuilding before the new-character panel opens lets the bar and notebook already
            // show the unlocked character.
            Initialize();
            GlobalCanvas.OpenNewCharacterPanel(outcomeCharacterID, !PlayerData.GetFlagStatus("RAP"));
        }
        else
        {
            Initialize();
            mutationFailedScreen.Open(cost);
        }
    }

    public void Initialize()
    {
        InitializeCharacterBar();
        InitializeNotebook();
        machine.Initialize();
    }

    public override void Open()
    {
        base.Open();

        Initialize();

        // The tutorial shows only on the first opening, because the hint is marked as seen before
        // the tutorial is activated.
        if (!PlayerData.HintSeen(HintID.Laboratory))
        {
            PlayerData.SetHintSeen(HintID.Laboratory);
            tutorial.gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled panel ignores machine
        // changes and the handler is never attached twice.
        machine.OnMachineStateChanged += OnMachineStateChanged;
    }

    void OnDisable()
    {
        machine.OnMachineStateChanged -= OnMachineStateChanged;
    }
}
