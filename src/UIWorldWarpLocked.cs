/*
 * Shows the state of a world's warp machine: broken with a bolts-needed bubble, ready but levels
 * unfinished, or ready. The state comes from the world's last level and the player's total bolts
 * against the world's requirement. Clicking asks GameModeBaseStory to use the machine. On success
 * it shows the transfer widget and, after 0.5 s, initializes the next world panel and hides the
 * machine.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIWorldWarpLocked : MonoBehaviour
{
    [Header("References")]
    public GameObject stateReadyObject;
    public GameObject stateNeedMoreObject;
    public GameObject stateReadyLevelsNotFinished;
    public GameObject needMoreInfoBubble;
    public Text boltsNeededText;
    public UIWorldPanel myWorld;
    public SkeletonGraphic machineGraphic;

    private void SetMachineSkin(string skinName, string animationName)
    {
        machineGraphic.Skeleton.SetSkin(skinName);
        machineGraphic.AnimationState.SetAnimation(0, animationName, true);

        // Resetting to the setup pose and updating with zero time applies the new skin's
        // attachments at once instead of on the next animation update.
        machineGraphic.Skeleton.SetToSetupPose();
        machineGraphic.Skeleton.Update(0);
    }

    public void SetRequiredBoltsCount(int count)
    {
        needMoreInfoBubble.SetActive(true);
        boltsNeededText.text = string.Format("YOU NEED {0}X", count);
    }

    void DisableAllStateGraphics()
    {
        stateReadyObject.SetActive(false);
        stateNeedMoreObject.SetActive(false);
        stateReadyLevelsNotFinished.SetActive(false);
    }

    public void UpdateMachineState()
    {
        DisableAllStateGraphics();

        //if all worlds are unlocked then don't display anything.
        if(PlayerData.GetFlagStatus("AWU"))
        {
            return;
        }

        // The world counts as complete only when its last map, index mapCount - 1, is finished.
        int mapCount = GameModeBaseStoryWorldSettings.GetWorldMapCount(myWorld.worldIndex);
        int boltsRequired = GameModeBaseStoryWorldSettings.self.worlds[myWorld.worldIndex].boltsRequiredToLeaveWorld;
        // The bolt total is the player's total across all levels, not just this world. For
        // example, 5 required with 3 collected gives 2 and shows "YOU NEED 2X". Zero or less means
        // enough.
        int boltsNeeded = boltsRequired - PlayerData.GetTotalBoltsCount() ;

        //incomplete world
        if(PlayerData.IsLevelFinished(myWorld.worldIndex, mapCount-1) == false)
        {
            //not enough bolts
            if(boltsNeeded > 0)
            {
                stateNeedMoreObject.SetActive(true);
                SetRequiredBoltsCount(boltsNeeded);
                SetMachineSkin("rozwalony", "rozwalony");
            }
            //enough bolts
            else
            {
                stateReadyLevelsNotFinished.SetActive(true);
            }
        }
        //world is complete
        else
        {
            //enough bolts
            if(boltsNeeded <= 0)
            {
                stateReadyObject.SetActive(true);
                SetMachineSkin("caly", "mapa");
            }
            //not enough bolts
            else
            {
                stateNeedMoreObject.SetActive(true);
                SetRequiredBoltsCount(boltsNeeded);
                SetMachineSkin("rozwalony", "rozwalony");
            }
        }
    }

    private IEnumerator UnlockWorldCoordinator()
    {
        //animation trigger
        yield return new WaitForSeconds(0.5f);

        // With no next world, the coroutine does nothing further and the machine stays visible.
        if (this.myWorld.nextWorld != null)
        {
            this.myWorld.nextWorld.Initialize();
            this.myWorld.cameraControler.InitializeBoundsFromWorlds();
            this.gameObject.SetActive(false);
        }
    }

    public void OnMachineClicked()
    {
        bool machineUsed = GameModeBaseStory.UseMachineAndUnlockNextWorld(this.myWorld.worldIndex);

        //trigger the animation
        if (machineUsed == true)
        {
            StartCoroutine(UnlockWorldCoordinator());
            GlobalCanvas.ShowWidget(UIWidgetID.WorldTransfer);
        }
    }

    void Start()
    {
        //hide if this world machine was used
        if (PlayerData.WasMachineUsed(this.myWorld.worldIndex))
        {
            // A used machine hides itself before UpdateMachineState can run.
            this.gameObject.SetActive(false);
        }
        else
        {
            UpdateMachineState();
        }
    }
}
