/*
 * Continue offer that lets the player either pay vials or watch a rewarded video. The result goes
 * back through the callbacks given to Open, which must be called before any button handler runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelContinue : UIPanel
{
    [Header("References")]
    public UILabel costLabel;
    public Button payButton;
    public GameObject videoButton;

    private int vialsCost;
    private Action<string> onContinueSuccessful;
    private Action onContinueFailed;

    public void Open(int vialsCost, Action<string> onContinueSuccessful, Action onContinueFailed)
    {
        this.vialsCost = vialsCost;
        this.onContinueSuccessful = onContinueSuccessful;
        this.onContinueFailed = onContinueFailed;

        costLabel.SetText(vialsCost);
        // With 12 vials and a cost of 10, the pay button is enabled, and paying leaves 2.
        payButton.interactable = PlayerData.GetTotalVialsCount() >= vialsCost;
        videoButton.SetActive(AdsManager.HasRewardedVideo());

        Open();
    }

    public void OnPayButtonClicked()
    {
        // Going through SetTotalVialsCount notifies vial count listeners of the new total.
        PlayerData.SetTotalVialsCount(PlayerData.GetTotalVialsCount() - vialsCost);
        Close();
        onContinueSuccessful("vials");
    }

    public void OnVideoButtonClicked()
    {
        // A failed video does nothing, so the panel stays open for another choice.
        AdsManager.ShowRewardedVideo(() =>
        {
            Close();
            onContinueSuccessful("video");
        },
        () =>
        {
        });
    }

    public void OnCloseButtonClicked()
    {
        Close();
        onContinueFailed();
    }
}
