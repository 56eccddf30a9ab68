/// <summary>
/// Shows one map entry on the world map, switching between locked and unlocked visuals, vial icons,
/// a bolt icon, a connection line and an optional rescue character. On Awake it hides the optional
/// parts and writes a level number worked out from its place in the hierarchy. It then starts
/// locked unless its GameObject is named "Map01". After that the public setters are independent and
/// can be called in any order.
/// </summary>
public class UIMapWidget : UIWidget {
    [UnityEngine.HeaderAttribute("References")]
    public UnityEngine.GameObject backgroundLocked;
    public UnityEngine.GameObject backgroundUnlocked;
    public UnityEngine.GameObject levelNumber;
    public UnityEngine.UI.Text levelNumberText;
    public UnityEngine.GameObject boltCollected;
    public UnityEngine.GameObject boltNotCollected;
    public UnityEngine.GameObject padlock;
    public UnityEngine.GameObject connectionLine;
    public UnityEngine.GameObject connectionLineBonusMap;
    public UnityEngine.Transform vialsContainer;
    public UnityEngine.Transform mapSelectedPinpoint;
    public UnityEngine.UI.Button button;
    public UnityEngine.UI.Image[] vials;
    public UnityEngine.RectTransform content;
    public Spine.Unity.SkeletonGraphic characterToRescue;
    
    void Awake() {
        InitializeWidgets();
        if (gameObject.name != "Map01") {
            SetStateLocked();
        } else {
            SetStateUnlocked();
        }
    }

    public UnityEngine.Vector3 GetCharacterPinPointPosition() {
        return mapSelectedPinpoint.position;
    }
    
    private int GetMapIndex() {
        // The number comes from the hierarchy, not from data: this map's position in its
        // container, plus one full container for each world panel listed after its own. With 3
        // world panels, this one at sibling index 1, 10 maps per container and this map at sibling
        // index 4, the result is 5 + (3 - 2) * 10 = 15. Every world is counted as holding as many
        // maps as this map's own container.
        int mapIndex = transform.GetSiblingIndex() + 1;
        UnityEngine.Transform worldPanel = transform.parent.parent;
        mapIndex += (worldPanel.parent.childCount - (worldPanel.GetSiblingIndex() + 1)) * transform.parent.childCount;
        return mapIndex;
    }

    void InitializeWidgets() {
        connectionLine.SetActive(false);
        connectionLineBonusMap.SetActive(false);
        boltCollected.SetActive(false);
        boltNotCollected.SetActive(false);
        characterToRescue.gameObject.SetActive(false);
        levelNumberText.text = GetMapIndex().ToString();
    }

    void SetObjectsState(bool unlocked) {
        backgroundLocked.SetActive(!unlocked);
        backgroundUnlocked.SetActive(unlocked);
        levelNumber.SetActive(unlocked);
        padlock.SetActive(!unlocked);
        vialsContainer.gameObject.SetActive(unlocked);
    }

    public void SetStateLocked() {
        SetObjectsState(false);
    }

    public void SetStateUnlocked() {
        SetObjectsState(true);
    }

    public void SetConnectionStatus(bool active) {
        // The last map in its container never shows the line, even when active is true.
        if (transform.GetSiblingIndex() >= transform.parent.childCount - 1) {
            active = false;
        }
        
        connectionLine.SetActive(active);
    }

    public void SetVialCount(int count) {
        for (int i = 0; i < vials.Length; i++) {
            // With 3 vial images and a count of 2, the first two turn opaque white and the third
            // stays white at 20% alpha.
            vials[i].color = (i < count) ? UnityEngine.Color.white : new UnityEngine.Color(1.0f, 1.0f, 1.0f, 0.2f);
        }
    }

    public void SetMaxVialCount(int count) {
        for (int i = 0; i < vials.Length; i++) {
            // A count above the number of vial images simply shows all of them.
            vials[i].gameObject.SetActive(i < count);
        }

        UnityEngine.Vector2 newSize = content.sizeDelta;
        // Counts 1 to 4 take the fixed widths below; any other count uses 130 + 110 per vial, so 0
        // gives 130 and 5 gives 680.
        float newWidth = 130 + count * 110;

        switch (count) {
            case 1:
                newWidth = 140.0f;
                break;

            case 2:
                newWidth = 280.0f;
                break;

            case 3:
                newWidth = 390.0f;
                break;

            case 4:
                newWidth = 500.0f;
                break;
        }

        newSize.x = newWidth;

        content.sizeDelta = newSize;
    }

    public void SetBoltState(BoltIconState state) {
        switch (state) {
            case BoltIconState.Disabled:
                boltCollected.SetActive(false);
                boltNotCollected.SetActive(false);
                break;
            case BoltIconState.Collected:
                boltCollected.SetActive(true);
                boltNotCollected.SetActive(false);
                break;
            case BoltIconState.NotCollected:
                boltCollected.SetActive(false);
                boltNotCollected.SetActive(true);
                break;
        }
    }

    public void SetRescueableCharacter(string characterID, Spine.Unity.SkeletonDataAsset dataAsset) {
        SpineUtility.SetSkinWithDataAsset(characterToRescue, dataAsset, characterID);
        // The character stays hidden until SetRescueableCharacterState(true) is called, because
        // InitializeWidgets deactivates it.
        characterToRescue.AnimationState.SetAnimation(0, "zwiazanie", true);
    }

    public void SetRescueableCharacterState(bool active) {
        characterToRescue.gameObject.SetActive(active);
    }
}
