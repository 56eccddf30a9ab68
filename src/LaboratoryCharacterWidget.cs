/*
 * Drives one character card in the laboratory list. The card shows the character's Spine model
 * twice: a shadow that stays in the list, and a draggable copy that follows the pointer and is
 * handed to a LaboratoryMachine on drop. Initialize sets the card up, SetMixableState and
 * SetSelectedState adjust it later, and ResetDragState returns it to the list when the machine
 * lets the character go. The blocked flag is the shared state that makes every drag callback
 * return early; locking, being unmixable and a successful drop all set it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;

public class LaboratoryCharacterWidget : UIAngleConstrainedDragHandler, IPointerClickHandler
{
    [Header("Settings")]
    public Color leftCharacterColor;
    public Color rightCharacterColor;
    public Color lockedCharacterColor;
    public Color notMixableColor;
    public Vector2 defaultModelPosition = new Vector2(0, -75);
    public LaboratoryMachine machine;
    public UnityEngine.Events.UnityEvent onClick;

    [Header("References")]
    public SkeletonGraphic modelShadowGraphic;
    public SkeletonGraphic modelDragableGraphic;
    public GameObject selectedMarker;
    public GameObject lockedMarker;
    public GameObject mixableMarker;
    public UILabel label;
    public ScrollRect scrollRect;
    public bool blocked;
    public string characterID { get; private set; }


    private void SetModel(string skinID, SkeletonDataAsset skeletonAsset)
    {
        SpineUtility.SetSkinWithDataAsset(modelShadowGraphic, skeletonAsset, skinID);
        SpineUtility.SetSkinWithDataAsset(modelDragableGraphic, skeletonAsset, skinID);
    }

    public void SetSelectedState(bool selected)
    {
        selectedMarker.SetActive(selected);
    }

    public void SetMixableState(bool mixable)
    {
        mixableMarker.SetActive(!mixable);
        modelDragableGraphic.color = mixable ? Color.white : notMixableColor;

        // This can only turn blocked on: for an unlocked card, SetMixableState(false) blocks it,
        // and a later SetMixableState(true) leaves it blocked until ResetDragState recomputes the
        // flag.
        if(!blocked)
            blocked = !mixable;
    }

    public void Initialize(string labelName, string skinID, bool selected, bool locked, SkeletonDataAsset dataAsset)
    {
        name = skinID;
        blocked = locked;

        characterID = skinID;
        
        SetModel(skinID, dataAsset);
        
        selectedMarker.SetActive(selected);
        
        lockedMarker.SetActive(locked);
        modelDragableGraphic.gameObject.SetActive(!locked);
        modelShadowGraphic.color = lockedCharacterColor;
        modelDragableGraphic.transform.localPosition = defaultModelPosition;
        
        label.SetText(locked ? "???" : labelName.ToUpper());
        
        // Called with true so the card starts white and unmarked; the guard in SetMixableState
        // keeps blocked equal to locked here.
        SetMixableState(true);
    }

    public void ResetDragState()
    {
        // Recomputes blocked from unlock status alone, discarding any block from a drop or from
        // SetMixableState.
        blocked = !PlayerData.IsNPCUnlocked(characterID);

        lockedMarker.SetActive(blocked);
        modelDragableGraphic.gameObject.SetActive(!blocked);
        
        modelDragableGraphic.transform.localPosition = defaultModelPosition;
        // At rest the shadow is shown only for locked cards; OnBeginDrag shows it again while the
        // copy is dragged.
        modelShadowGraphic.gameObject.SetActive(blocked);

        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent as RectTransform);
    }

    /// <summary>
    /// None maps to lockedCharacterColor, so the shadow returns to its resting tint when the
    /// pointer leaves both vessels.
    /// </summary>
    void UpdateShadowColor(LaboratoryVesselID vesselID)
    {
        switch(vesselID)
        {
            case LaboratoryVesselID.None:
                modelShadowGraphic.color = lockedCharacterColor;
                break;
            case LaboratoryVesselID.Left:
                modelShadowGraphic.color = leftCharacterColor;
                break;
            case LaboratoryVesselID.Right:
                modelShadowGraphic.color = rightCharacterColor;
                break;
        }
    }
    
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        // When the base handler has set passToFallbackHandler for this gesture, the card does
        // nothing with it.
        if(passToFallbackHandler)
            return;

        if(blocked)
            return;

        Vector2 mousePos = eventData.pointerCurrentRaycast.screenPosition;

        modelDragableGraphic.gameObject.SetActive(true);

        modelDragableGraphic.transform.position = mousePos;

        modelShadowGraphic.gameObject.SetActive(true);

        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent as RectTransform);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        if(passToFallbackHandler)
            return;

        if(blocked)
            return;

        Vector2 mousePos = eventData.pointerCurrentRaycast.screenPosition;

        // The machine returns None for positions outside both vessels, for filtered characters and
        // for disabled vessels; otherwise it takes the character and returns the vessel.
        LaboratoryVesselID droppedInVessel = machine.RegisterCharacterDrop(this, mousePos);
        if(droppedInVessel != LaboratoryVesselID.None)
        {
            modelDragableGraphic.gameObject.SetActive(false);
            // The card stays blocked until the machine calls ResetDragState, so it cannot be
            // dragged into a second vessel meanwhile.
            blocked = true;
        }
        else
        {
            modelDragableGraphic.transform.localPosition = defaultModelPosition;
        }

        // After a drop the shadow keeps the vessel's color; after a miss it goes back to the
        // locked color.
        UpdateShadowColor(droppedInVessel);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);

        if(passToFallbackHandler)
            return;

        if(blocked)
            return;

        Vector2 mousePos = eventData.pointerCurrentRaycast.screenPosition;

        modelDragableGraphic.transform.position = mousePos;

        // Only previews the vessel under the pointer; nothing is registered until OnEndDrag.
        LaboratoryVesselID currentOverVessel = machine.PositionToVessel(mousePos);

        UpdateShadowColor(currentOverVessel);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click ending a gesture handed to the fallback handler is swallowed and the flag
        // cleared, so the next click is handled normally.
        if(passToFallbackHandler)
        {
            passToFallbackHandler = false;
            return;
        }

        if(dragging)
            return;

        onClick.Invoke();
    }
}
