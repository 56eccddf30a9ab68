/*
 * Holds the two vessels of the laboratory machine. Dropped character cards fill the left or right
 * vessel, which then shows that character's Spine skin, and the machine animation is chosen by how
 * many vessels are filled. Every vessel change ends in UpdateMachineState, which refreshes the
 * animation and raises OnMachineStateChanged with both IDs. The dropped card for each vessel is
 * remembered, so that when its character is replaced or clicked out the card is reset and can be
 * dragged again. Initialize empties both vessels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;
using System;
using System.Collections.Generic;

public class LaboratoryMachine : MonoBehaviour, IPointerClickHandler
{
    const string ANIMATION_MACHINE_EMPTY = "off";
    const string ANIMATION_MACHINE_LEFT = "hero_z";
    const string ANIMATION_MACHINE_RIGHT = "hero_r";
    const string ANIMATION_MACHINE_FULL = "mix";
    const string SKIN_EMPTY = "default";
    
    [Header("Options")]
    public bool canRemoveCharacters = true;
    public bool canUseLeftVessel = true;
    public bool canUseRightVessel = true;
    
    /// <summary>
    /// When non-empty, only characters whose IDs appear here are accepted by RegisterCharacterDrop;
    /// an empty list accepts every character.
    /// </summary>
    public List<string> characterIDFilter = new List<string>();
    
    [Header("References")]
    public SpineGraphicAnimator machineAnimator;
    
    public SkeletonGraphic leftCharacter;
    public SkeletonGraphic rightCharacter;
    
    public RectTransform leftDropArea;
    public RectTransform rightDropArea;
    public GameObject leftDropInfo;
    public GameObject rightDropInfo;
    
    /// <summary>
    /// Receives the left and right IDs after every vessel change; a cleared vessel is passed as an
    /// empty string, whereas the getters below return null for it.
    /// </summary>
    public Action<string, string> OnMachineStateChanged;

    string leftCharacterID;
    string rightCharacterID;

    bool leftCharacterPresent;
    bool rightCharacterPresent;
    
    LaboratoryCharacterWidget leftCharacterWidget;
    LaboratoryCharacterWidget rightCharacterWidget;

    /// <summary>
    /// Moves the rect's min and max corners from the transform's local space into world space;
    /// PositionToVessel compares the result directly with a pointer screen position.
    /// </summary>
    Rect LocalToWorldSpaceRect(Rect rect, Transform transform)
    {
         Vector2 min = rect.min;
         Vector2 max = rect.max;
         rect.min = transform.TransformPoint(min);
         rect.max = transform.TransformPoint(max);
         return rect;
    }

    void UpdateMachineAnimation()
    {
        // Both vessels filled plays the mix animation, one filled plays that side's animation, and
        // none filled plays the off animation.
        if(leftCharacterPresent && rightCharacterPresent)
            machineAnimator.PlayAnimation(ANIMATION_MACHINE_FULL, 0, true);
        else if(leftCharacterPresent)
            machineAnimator.PlayAnimation(ANIMATION_MACHINE_LEFT, 0, true);
        else if(rightCharacterPresent)
            machineAnimator.PlayAnimation(ANIMATION_MACHINE_RIGHT, 0, true);
        else
            machineAnimator.PlayAnimation(ANIMATION_MACHINE_EMPTY, 0, true);
    }

    void UpdateMachineState()
    {
        UpdateMachineAnimation();

        OnMachineStateChanged?.Invoke(leftCharacterID, rightCharacterID);
    }
    
    public void SetCharacterLeft(string skinID)
    {
        leftCharacterPresent = true;
        leftCharacterID = skinID;

        // The model is looked up by character ID to supply the skeleton data asset that the skin
        // belongs to.
        PlayerModel model = GameManager.self.avialablePlayerModels.Find(x => x.characterID == skinID);
        SpineUtility.SetSkinWithDataAsset(leftCharacter, model.GetModelSkeletonDataAsset(), skinID);
        
        leftDropInfo.SetActive(false);

        UpdateMachineState();
    }
    
    public void SetCharacterRight(string skinID)
    {
        rightCharacterPresent = true;
        rightCharacterID = skinID;

        PlayerModel model = GameManager.self.avialablePlayerModels.Find(x => x.characterID == skinID);
        SpineUtility.SetSkinWithDataAsset(rightCharacter, model.GetModelSkeletonDataAsset(), skinID);

        rightDropInfo.SetActive(false);

        UpdateMachineState();
    }

    public void ClearLeftVessel()
    {
        leftCharacterPresent = false;
        
        leftCharacterID = string.Empty;

        leftDropInfo.SetActive(true);

        // Forgets the widget without resetting it; OnPointerClick resets it before calling this.
        leftCharacterWidget = null;

        SpineUtility.SetSkin(leftCharacter, SKIN_EMPTY);

        UpdateMachineState();
    }

    public void ClearRightVessel()
    {
        rightCharacterPresent = false;

        rightCharacterID = string.Empty;

        rightDropInfo.SetActive(true);

        rightCharacterWidget = null;

        SpineUtility.SetSkin(rightCharacter, SKIN_EMPTY);

        UpdateMachineState();
    }

    /// <summary>
    /// Each clear raises OnMachineStateChanged, so subscribers are notified twice here.
    /// </summary>
    public void Initialize()
    {
        ClearLeftVessel();
        ClearRightVessel();
    }

    void ReplaceCharacterWidget(ref LaboratoryCharacterWidget widgetReference, LaboratoryCharacterWidget replacer)
    {
        // The widget previously in this vessel, if any, is made draggable again; the ref parameter
        // makes the assignment land in the machine's own field.
        if(widgetReference != null)
        {
            widgetReference.ResetDragState();
        }

        widgetReference = replacer;
    }

    public LaboratoryVesselID RegisterCharacterDrop(LaboratoryCharacterWidget widget, Vector2 position)
    {
        // Prevents from not premited characters to enter the machine
        if(characterIDFilter.Count > 0)
            if(!characterIDFilter.Contains(widget.characterID))
                return LaboratoryVesselID.None;

        LaboratoryVesselID currentVesselID = PositionToVessel(position);

        if(currentVesselID != LaboratoryVesselID.None)
        {
            // A disabled vessel rejects the drop even with the pointer over it. The vessel is
            // filled and OnMachineStateChanged fires before the old widget is reset.
            if(currentVesselID == LaboratoryVesselID.Left && canUseLeftVessel)
            {
                SetCharacterLeft(widget.characterID);

                ReplaceCharacterWidget(ref leftCharacterWidget, widget);
            }
            else if(currentVesselID == LaboratoryVesselID.Right && canUseRightVessel)
            {
                SetCharacterRight(widget.characterID);

                ReplaceCharacterWidget(ref rightCharacterWidget, widget);
            }
            else
                return LaboratoryVesselID.None;
        }

        return currentVesselID;
    }

    public LaboratoryVesselID PositionToVessel(Vector2 position)
    {        
        // Left is tested first, so a point inside both areas counts as Left.
        Rect rectLeft = LocalToWorldSpaceRect(leftDropArea.rect, leftDropArea);

        if (rectLeft.Contains(position))
            return LaboratoryVesselID.Left;

        Rect rectRight = LocalToWorldSpaceRect(rightDropArea.rect, rightDropArea);

        if (rectRight.Contains(position))
            return LaboratoryVesselID.Right;

        return LaboratoryVesselID.None;
    }

    public string GetLeftCharacterID()
    {
        if(leftCharacterPresent)
            return leftCharacterID;
        else
            return null;
    }

    public string GetRightCharacterID()
    {
        if(rightCharacterPresent)
            return rightCharacterID;
        else
            return null;
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicking a vessel empties it and makes its card draggable again; clicks outside both
        // vessels do nothing.
        if(!canRemoveCharacters) return;

        Vector2 mousePos = eventData.pointerCurrentRaycast.screenPosition;

        LaboratoryVesselID currentVesselID = PositionToVessel(mousePos);

        if(currentVesselID == LaboratoryVesselID.Left)
        {
            if(leftCharacterWidget)
                leftCharacterWidget.ResetDragState();
            
            ClearLeftVessel();
        }
        else if(currentVesselID == LaboratoryVesselID.Right)
        {
            if(rightCharacterWidget)
                rightCharacterWidget.ResetDragState();

            ClearRightVessel();
        }
    }
}
