/*
 * Panel announcing a newly unlocked character. It shows the name in upper case and applies the
 * skin of that name from the given skeleton asset, and it can ask for an app review when closed.
 */
using UnityEngine;

public class LaboratoryCharacterUnlockedScreen : UIPanel
{
    [Header("References")]
    public UnityEngine.UI.Text characterNameText;
    public Spine.Unity.SkeletonGraphic model;

    public bool showRateOnClose;

    public void Open(string modelName, Spine.Unity.SkeletonDataAsset skeletonAsset)
    {
        gameObject.SetActive(true);

        characterNameText.text = modelName.ToUpper();
        SpineUtility.SetSkinWithDataAsset(model, skeletonAsset, modelName);
    }

    public override void Close()
    {
        base.Close();

        // The review request is one-shot: the flag is cleared after asking, and the "RAP" player
        // flag records that it happened.
        if (!showRateOnClose)
        {
            return;
        }

        NPBinding.Utility.RateMyApp.AskForReview();
        PlayerData.SetFlagStatus("RAP", true);
        showRateOnClose = false;
    }
}
