public class UIPanelPause : UIPanel
{
    public override void Open()
    {
        TimeManager.SetTimeScale(0f);
        TimeManager.SetPlayerTimeScale(0f);
        base.Open();
    }

    public override void Close()
    {
        TimeManager.SetTimeScale(PlayerControler.isFlying ? 0f : 1f);
        TimeManager.SetPlayerTimeScale(1f);
        base.Close();
    }
}
