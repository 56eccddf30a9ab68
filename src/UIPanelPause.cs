/*
 * Freezes game time while the panel is open; closing sets the time scale back to 1.
 */
using UnityEngine;

public class UIPanelPause : UIPanel
{
    public override void Open()
    {
        Time.timeScale = 0f;
        base.Open();
    }

    public override void Close()
    {
        Time.timeScale = 1f;
        base.Close();
    }
}
