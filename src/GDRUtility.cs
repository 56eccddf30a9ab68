/*
 * Shows a native alert with "Privacy Policy" and "OK" buttons and reports its closing through a
 * callback kept in a static field. GetGDRDialogRoutine wraps this so the dialog appears once per
 * install and a coroutine can wait for it.
 */
using Brinonex;
using UnityEngine;
using VoxelBusters.NativePlugins.UI;
using System;
using System.Collections;

public static class GDRUtility
{
    /// <summary>
    /// Only one callback is held; a second ShowGDPRDialog before the first dialog closes replaces
    /// it.
    /// </summary>
    static Action OnDialogClosed;

    static string privacyPolicyUrl = "http://www.elrolio.example/privacy_policy";

    public static void ShowGDPRDialog(Action onDialogClosed)
    {
        string title = "Important";
        string message = "We don’t collect your personal data, however our ads suppliers may use them to personalise ads for you. You’ll find links to our partners’ privacy policies in our Privacy Policy.\n\nYou can opt-out ads tracking from settings.";
        string[] buttons = { "Privacy Policy", "OK" };

        OnDialogClosed = onDialogClosed;

        NPBinding.UI.ShowAlertDialogWithMultipleButtons(title, message, buttons, MultipleButtonsAlertClosed);
    }

    static void MultipleButtonsAlertClosed(string buttonPressed)
    {
        // Pressing the privacy button opens the policy page and still counts as closing, so the
        // callback runs for either button.
        if(buttonPressed == "Privacy Policy")
        {
            Application.OpenURL(privacyPolicyUrl);
        }

        if(OnDialogClosed != null)
        {
            OnDialogClosed();
        }
    }

    public static IEnumerator GetGDRDialogRoutine()
    {
        // A stored 1 means the dialog was already dismissed once, so the routine finishes
        // immediately.
        if(PlayerPrefs.GetInt("GDR_DIALOG_SEEN", 0) == 1)
        {
            yield break;
        }

        bool finished = false;

        ShowGDPRDialog(delegate
        {
            finished = true;
        });

        // The routine polls once per frame until the dialog's callback sets finished, and only
        // then saves the seen flag.
        while(finished == false)
        {
            yield return null;
        }

        PlayerPrefs.SetInt("GDR_DIALOG_SEEN", 1);
    }
}
