/*
 * Shows the failed-mutation screen with the number of vials lost in its label.
 */
using UnityEngine;

public class LaboratoryCharacterMutationFailedScreen : MonoBehaviour
{
    [Header("References")]
    public UILabel lostInfoLabel;

    public void Open(int vialsLostCount)
    {
        gameObject.SetActive(true);

        lostInfoLabel.SetText(string.Format("YOU LOST {0}", vialsLostCount));
    }
}
