// Stand-in for VoxelBusters Native Plugins' UI component, reached as NPBinding.UI (the native dialogs are an outside service).
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins.UI;

namespace VoxelBusters.NativePlugins;

public class NPUI : MonoBehaviour
{
    public delegate void AlertDialogCompletion(string buttonPressed);

    private static readonly List<AlertDialog> s_OpenDialogs = new List<AlertDialog>();

    public static IList<AlertDialog> openDialogs
    {
        get
        {
            s_OpenDialogs.RemoveAll(dialog => dialog.owner == null);
            return s_OpenDialogs.AsReadOnly();
        }
    }

    /// <summary>
    /// Only records and logs the dialog, unlike the plugin, which shows a native alert; its
    /// completion runs only through Press.
    /// </summary>
    public void ShowAlertDialogWithMultipleButtons(string title, string message, string[] buttons, AlertDialogCompletion onCompletion)
    {
        AlertDialog dialog = new AlertDialog(title, message, buttons, onCompletion) { owner = this };
        s_OpenDialogs.Add(dialog);
        Debug.Log("Dialog: " + dialog);
    }

    public static bool Press(string button)
    {
        s_OpenDialogs.RemoveAll(dialog => dialog.owner == null);
        for (int i = s_OpenDialogs.Count - 1; i >= 0; i--)
        {
            AlertDialog dialog = s_OpenDialogs[i];
            if (System.Array.IndexOf(dialog.buttons, button) < 0)
                continue;
            s_OpenDialogs.RemoveAt(i);
            dialog.completion?.Invoke(button);
            return true;
        }
        return false;
    }

    private void OnDestroy() => s_OpenDialogs.RemoveAll(dialog => dialog.owner == this || dialog.owner == null);
}
