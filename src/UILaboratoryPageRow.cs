/*
 * Fills one notebook row with three still character portraits (left, right and outcome) from a
 * LaboratoryPageRowInfo. Each slot shows its character's skin and, when not active, a locked
 * marker together with the inactive material and color.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain data for one row: a character ID and an active flag for each of the three slots.
/// </summary>
public class LaboratoryPageRowInfo
{
    public string leftCharacterID;
    public bool leftCharacterActive;

    public string rightCharacterID;
    public bool rightCharacterActive;

    public string outcomeCharacterID;
    public bool outcomeCharacterActive;
}

public class UILaboratoryPageRow : MonoBehaviour
{
    public Material activeMaterial;
    public Material inactiveMaterial;
    
    [Header("Options")]
    public Color colorActive = Color.white;
    public Color colorInactive = Color.gray;

    [Header("References")]
    public SkeletonGraphic leftCharacter;
    public SkeletonGraphic rightCharacter;
    public SkeletonGraphic outcomeCharacter;

    public GameObject leftCharacterLockedMarker;
    public GameObject rightCharacterLockedMarker;
    public GameObject outcomeCharacterLockedMarker;

    void SetCharacterState(SkeletonGraphic character, GameObject characterLockedMarker, string skinID, bool active)
    {
        // A time scale of 0 freezes the skeleton, so the portrait holds its pose instead of
        // animating.
        character.timeScale = 0;
        // The model is found by character ID to supply the skeleton data asset for the skin.
        PlayerModel model = GameManager.self.avialablePlayerModels.Find(x => x.characterID == skinID);
        SpineUtility.SetSkinWithDataAsset(character, model.GetModelSkeletonDataAsset(), skinID);

        characterLockedMarker.SetActive(!active);

        // Material, tint and marker all follow the same flag, so an inactive slot differs in all
        // three at once.
        character.material = active ? activeMaterial : inactiveMaterial;
        character.color = active ? colorActive : colorInactive;
    }

    public void SetCharacterLeft(string skinID, bool active)
    {
        SetCharacterState(leftCharacter, leftCharacterLockedMarker, skinID, active);
    }

    public void SetCharacterRight(string skinID, bool active)
    {
        SetCharacterState(rightCharacter, rightCharacterLockedMarker, skinID, active);
    }

    public void SetCharacterOutcome(string skinID, bool active)
    {
        SetCharacterState(outcomeCharacter, outcomeCharacterLockedMarker, skinID, active);
    }

    public void Initialize(LaboratoryPageRowInfo rowInfo)
    {
        SetCharacterLeft(rowInfo.leftCharacterID, rowInfo.leftCharacterActive);
        SetCharacterRight(rowInfo.rightCharacterID, rowInfo.rightCharacterActive);
        SetCharacterOutcome(rowInfo.outcomeCharacterID, rowInfo.outcomeCharacterActive);
    }
}
