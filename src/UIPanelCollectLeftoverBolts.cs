/*
 * Panel that offers a rewarded video. Open stores the success and failure callbacks, and each
 * outcome closes the panel before calling the matching one.
 */
using System;
using UnityEngine;

public class UIPanelCollectLeftoverBolts : UIPanel
{
    [Header("References")]
    public UILabel levelNumberLabel;

    private Action onSuccess;
    private Action onFailed;

    public void Open(Action onSuccess, Action onFailed, int levelNumber)
    {
        this.onSuccess = onSuccess;
        this.onFailed = onFailed;

        levelNumberLabel.SetText(levelNumber);

        Open();
    }

    public void OnVideoButtonClicked()
    {
        AdsManager.ShowRewardedVideo(() =>
        {
            Close();
            onSuccess();
        },
        () =>
        {
            Close();
            onFailed();
        });
    }

    public void OnCloseButtonClicked()
    {
        Close();
        // Closing without watching the video counts as failure.
        onFailed();
    }
}
