/*
 * Settings panel with music, sound-effect and ad-tracking toggles. Each handler flips a stored
 * flag through Sound or PlayerData, then re-reads all three flags to redraw the markers, as
 * OnEnable also does.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelSettings : UIPanel
{
  [Header("Referencs")]
  public GameObject musicEnabledMarker;
  public GameObject sfxEnabledMarker;
  public GameObject adsTrackingEnabledMarker;

  public GameObject achievementsButton;
  public GameObject androidLeaderboard;
  public GameObject iOSLeaderboard;

  private void OnEnable()
  {
    InitializeMarkers();
  }

  void InitializeMarkers()
  {
    // Each marker is shown when its setting is off. For example, with music disabled, the music
    // marker becomes active.
    musicEnabledMarker.SetActive(PlayerData.GetMusicState() == false);
    sfxEnabledMarker.SetActive(PlayerData.GetSFXState() == false);
    adsTrackingEnabledMarker.SetActive(PlayerData.GetAdsTrackingState() == false);
  }

  public void OnToggleSFXButtonClicked()
  {
    Sound.ToggleSFXState();
    InitializeMarkers();
  }

  public void OnToggleMusicButtonClicked()
  {
    Sound.ToggleMusicState();
    InitializeMarkers();
  }

  public void OnToggleAdsTrackingButtonClicked()
  {
    // Reads the current flag and writes its inverse.
    PlayerData.SetAdsTrackingState(PlayerData.GetAdsTrackingState() == false);
    InitializeMarkers();
  }

  public void OnGameCenterButtonClicked()
  {
    SocialManager.ShowLeaderboardsUI();
  }

  public void OnAchievementsButtonClicked()
  {
    SocialManager.ShowAchievementsUI();
  }

  public override void Open()
  {
    base.Open();

    // The achievements button and Android leaderboard are shown and the iOS leaderboard hidden on
    // every open, with no platform check.
    achievementsButton.SetActive(true);
    androidLeaderboard.SetActive(true);
    iOSLeaderboard.SetActive(false);
  }

  public override void Close()
  {
    base.Close();
  }
}
