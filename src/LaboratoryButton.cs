/*
 * Button that keeps itself hidden until at least two of the game manager's available player models
 * are unlocked.
 */
using UnityEngine;

public class LaboratoryButton : UIButton
{
    bool canShowButton = false;

    void UpdateShowButtonState()
    {
        // Once two unlocks have been seen the flag stays true, so later enables skip the count.
        if (canShowButton)
        {
            return;
        }
        

        int numUnlocked = 0;
        foreach (var model in Singleton<GameManager>.self.avialablePlayerModels)
        {
            if (PlayerData.IsNPCUnlocked(model.characterID))
            {
                numUnlocked++;
            }
        }

        canShowButton = numUnlocked >= 2;
    }

    void OnEnable()
    {
        UpdateShowButtonState();

        if (!canShowButton)
        {
            // After this the button only comes back if something else reactivates it, which runs
            // OnEnable and the check again.
            gameObject.SetActive(false);   
        }
    }
}
