/*
 * Singleton UI root that builds ID-keyed lookups of its inspector-listed widgets and panels on
 * wake, then shows, hides, opens and closes them by ID. A static stack stores snapshots of which
 * widgets were active, so a caller can push before changing the UI and pop to restore it. The
 * button handlers route clicks to panels, the game mode, purchases, unlocks and a progress reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalCanvas : Singleton<GlobalCanvas> {

	/// <summary>
	/// Each entry pairs the object that pushed with the widget IDs active at that moment; because
	/// it is static, all instances share it.
	/// </summary>
	private static Stack<KeyValuePair<UnityEngine.Object,UIWidgetID[]>> widgetStatusStack = new Stack<KeyValuePair<UnityEngine.Object, UIWidgetID[]>>();

	public LaboratoryButtonTutorial laboratoryButtonTutorial;

	[Header("References")]
	public List<UIWidgetEntry> widgetEntries = new List<UIWidgetEntry>();

	private Dictionary<UIWidgetID, UIWidget> widgets = new Dictionary<UIWidgetID, UIWidget>();

	public List<UIPanelEntry> panelEntries = new List<UIPanelEntry>();

	private Dictionary<UIPanelID, UIPanel> panels = new Dictionary<UIPanelID, UIPanel>();

	protected override void Awake() {

		// Duplicate instances skip building the caches and initializing widgets.
		if( self != this )
			return;

		CreateWidgetsCache();
		CreatePanelsCache();
		InitailizeWidgets();
	}

	public static UIWidgetID[] GetActiveWidgets() {

		List<UIWidgetID> activeWidgets = new List<UIWidgetID>();

		foreach( KeyValuePair<UIWidgetID,UIWidget> widget in self.widgets ) {
			if( widget.Value.gameObject.activeInHierarchy ) {
				activeWidgets.Add( widget.Key );
			}
		}

		return activeWidgets.ToArray();
	}

	public static void PushActiveWidgets( UnityEngine.Object pusher ) {

		if( widgetStatusStack.Count > 0 ) {
			// A second push by the object already on top of the stack is ignored, so one pop
			// restores its snapshot.
			if( widgetStatusStack.Peek().Key == pusher ) {
				return;
			}
		}

		widgetStatusStack.Push( new KeyValuePair<UnityEngine.Object, UIWidgetID[]>( pusher, GetActiveWidgets() ) );
	}

	public static void PopActiveWidgets() {

		if( widgetStatusStack.Count > 0 ) {
			// Restores the snapshot by hiding every widget and showing only the saved ones; an
			// empty stack does nothing.
			ShowWidgetsDistinct( widgetStatusStack.Pop().Value );
		}
	}

	private void CreateWidgetsCache() {

		widgets.Clear();

		foreach( UIWidgetEntry entry in widgetEntries ) {
			// Dictionary.Add throws on a repeated ID, so each widget entry needs a unique ID; the
			// panel cache below follows the same rule.
			widgets.Add( entry.ID, entry.widget );
		}
	}

	private void CreatePanelsCache() {

		panels.Clear();

		foreach( UIPanelEntry entry in panelEntries ) {
			panels.Add( entry.ID, entry.panel );
		}
	}

	public void InitailizeWidgets() {

		foreach( UIWidgetEntry entry in widgetEntries ) {
			entry.widget.Initialize();
		}
	}

	public static T GetWidget<T>( UIWidgetID widgetID ) where T:UIWidget {

		UIWidget widget;
		if( self.widgets != null && self.widgets.TryGetValue( widgetID, out widget ) ) {
			// Returns null when the ID is unknown or the widget is not of type T.
			return widget as T;
		}

		return null;
	}

	public static T GetWidget<T>( string name ) where T:UIWidget {

		// Looks up a child of the canvas transform by name or path, not the widget cache.
		UnityEngine.Transform widget = self.transform.Find( name );
		if( widget != null ) {

			return widget.GetComponent<T>();
		}

		return null;
	}

	public static void HideWidget( UIWidgetID widgetID ) {

		UIWidget widget;
		if( self.widgets.TryGetValue( widgetID, out widget ) ) {
			if( widget.gameObject.activeInHierarchy ) {
				widget.gameObject.SetActive( false );
			}
		}
	}

	public static void HideWidgets( params UIWidgetID[] widgets ) {

		foreach( UIWidgetID widget in widgets ) {
			HideWidget( widget );
		}
	}

	public static void HideAllWidgets() {

		foreach( UIWidgetID widget in self.widgets.Keys ) {
			HideWidget( widget );
		}
	}

	public static void HideAllWidgets( params UIWidgetID[] excluded ) {

		HashSet<UIWidgetID> excludedSet = new HashSet<UIWidgetID>( excluded );
		foreach( UIWidgetID widgetID in self.widgets.Keys ) {
			if( !excludedSet.Contains( widgetID ) ) {
				HideWidget( widgetID );
			}
		}
	}

	public static void ShowWidget( UIWidgetID widgetID ) {

		UIWidget widget;
		if( self.widgets.TryGetValue( widgetID, out widget ) ) {
			// The widget is re-initialized on every show, including when it was already active.
			widget.gameObject.SetActive( true );
			widget.Initialize();
		}
	}

	public static void ShowWidgets( params UIWidgetID[] widgets ) {

		if( widgets == null ) {
			return;
		}

		foreach( UIWidgetID widget in widgets ) {
			ShowWidget( widget );
		}
	}

	public static void ShowWidgetsDistinct( params UIWidgetID[] widgets ) {

		// Hides all widgets first so only the listed ones end up active.
		HideAllWidgets();
		ShowWidgets( widgets );
	}


	public static T GetPanel<T>( UIPanelID panelID ) where T:UIPanel {

		UIPanel panel;
		if( self.panels.TryGetValue( panelID, out panel ) ) {
			return panel as T;
		}

		return null;
	}

	public static void OpenPanel( UIPanelID panelID ) {

		UIPanel panel;
		if( self.panels.TryGetValue( panelID, out panel ) ) {
			panel.Open();
		}
	}

	public bool isPanelOpened( UIPanelID panelID ) {

		UIPanel panel;
		if( self.panels.TryGetValue( panelID, out panel ) ) {
			// Open means active in the hierarchy; an unknown ID counts as closed.
			return panel.gameObject.activeInHierarchy;
		}

		return false;
	}

	public static void ClosePanel( UIPanelID panelID ) {

		UIPanel panel;
		if( self.panels.TryGetValue( panelID, out panel ) ) {
			panel.Close();
		}
	}

	public static void OpenNewCharacterPanel( string skinID, bool showRateApp = false ) {

		LaboratoryCharacterUnlockedScreen panel = GetPanel<LaboratoryCharacterUnlockedScreen>( UIPanelID.CharacterUnlocked );
		panel.showRateOnClose = showRateApp;

		// Unlike GameManager.GetPlayerModel, this needs an exact characterID match.
		PlayerModel playerModel = GameManager.self.avialablePlayerModels.Find( x => x.characterID == skinID );
		panel.Open( skinID, playerModel.GetModelSkeletonDataAsset() );
	}


	public void OnMapButtonClicked() {

		SceneManager.LoadScene( "MainMenu" );
	}

	public void OnRestartButtonClicked() {

		if( GameMode.current ) {
			GameMode.current.Restart();
		}
	}

	public void OnPauseButtonClicked() {

		if( !isPanelOpened( UIPanelID.Pause ) ) {
			OpenPanel( UIPanelID.Pause );
		}
	}

	public bool IsSettingPanelOpened() {

		return isPanelOpened( UIPanelID.Settings );
	}

	public void CloseSettings() {

		ClosePanel( UIPanelID.Settings );
	}

	public void OnLaboratoryButtonClicked() {

		OpenPanel( UIPanelID.Laboratory );
	}

	public void OnNoAdsButtonClicked() {
		
		IAPManager.BuyNoAds();
	}

	public void OnRestorePurchasesButtonClicked() {

		IAPManager.RestorePurchases();
	}

	public void OnResetProgressButtonClicked() {

		// Music and sound settings are read before PlayerPrefs.DeleteAll wipes every saved key and
		// are written back afterwards, so those two settings survive the wipe.
		bool musicState = PlayerData.GetMusicState();
		bool sfxState = PlayerData.GetSFXState();

		PlayerPrefs.DeleteAll();

		PlayerData.SetMusicState( musicState );
		PlayerData.SetSFXState( sfxState );

		// Re-seeds the same starting unlocks that GameManager.Awake sets on first launch.
		PlayerData.SetWorldUnlocked( 0 );
		PlayerData.SetLevelUnlocked( 0, 0 );
		PlayerData.SetNPCUnlocked( "profesor" );

		// Destroys the GameSystems singleton object before returning to the Intro scene.
		Destroy( GameSystems.self.gameObject );

		SceneManager.LoadScene( "Intro" );
	}

	public void OnUnlockAllHeroesButtonClicked() {
		GameManager.UnlockAllHeroes();
	}

	public void OnUnlockAllLevelsButtonClicked() {
		GameManager.UnlockAllWorlds();
	}
}
