/*
 * Singleton that applies stored purchase unlocks and first-launch unlocks when it wakes, then
 * drives level loading. A load destroys the running game mode, switches to the LevelLoader scene,
 * and only then instantiates the chosen game mode prefab, initializes it and starts the level. The
 * static unlock methods write flags and per-item unlocks through PlayerData and raise the matching
 * events. The unlocked character count is cached, and the NPC unlock event marks the cache stale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : Singleton<GameManager> {

	/// <summary>
	/// Level name picked up by OnSceneLoaded when the LevelLoader scene loads; an empty value means
	/// no level is pending.
	/// </summary>
	public static string levelToLoad = string.Empty;

	private static int totalUnlockedCharactersCount;
	/// <summary>
	/// When true, the next GetTotalCharactersUnlockedCount call recounts; the NPC unlock handler
	/// registered in Awake sets it.
	/// </summary>
	private static bool shouldRecalculateCharactersCount = true;

	public static Action OnAllWorldsUnlocked;
	public static Action OnAllHeroesUnlocked;

	[Header("References")]
	public List<GameMode> avialableGameModes = new List<GameMode>();
	public List<PlayerModel> avialablePlayerModels = new List<PlayerModel>();

	[Header("Options")]
	public ObscuredInt vialsForVideo = 10;


	#region Static functions

	public static void RegisterPlyerCollectedItem( Collectable collectable ) {

		if( GameMode.current != null ) {
			GameMode.current.RegisterPlayerCollectedItem( collectable );
		}
	}

	public static void RegisterPlayerDamaged( ISceneObject source, float damage ) {

		if( GameMode.current != null ) {
			GameMode.current.RegisterPlayerDamaged( source, damage );
		}
	}

	public static PlayerModel GetCurrentPlayerModel() {

		// Returns the first model whose lowercased name ends with the selected character ID, or
		// null if none does; for example, a model named Hero_Profesor matches profesor. The ID is
		// not lowercased, so only a lowercase ID can match.
		return self.avialablePlayerModels.Find( x => x.name.ToLower().EndsWith( PlayerData.GetSelectedCharacter() ) );
	}

	public static PlayerModel GetPlayerModel( string characterID ) {

		return self.avialablePlayerModels.Find( x => x.name.ToLower().EndsWith( characterID ) );
	}

	public static int GetTotalCharactersUnlockedCount() {

		if( shouldRecalculateCharactersCount ) {

			int unlockedCount = 0;
			foreach( PlayerModel pm in self.avialablePlayerModels ) {
				if( PlayerData.IsNPCUnlocked( pm.characterID ) ) {
					unlockedCount++;
				}
			}
			totalUnlockedCharactersCount = unlockedCount;
		}

		return totalUnlockedCharactersCount;
	}

	#endregion


	void InitializeDevice() {

		Application.targetFrameRate = 60;
	}

	/**
	 * <summary>CheckPurchases</summary>
	 * Checks if any bundle was bought previously, in that case it unlocks the purchased content.
	 */
	void CheckPurchases() {

		// The ASU flag covers both heroes and worlds, so the separate hero and world checks run
		// only when it is absent.
		if( PlayerData.GetFlagStatus( "ASU" ) ) {
			UnlockAllStuff();
		} else {

			if( PlayerData.GetFlagStatus( "AHU" ) ) {
				UnlockAllHeroes();
			}

			if( PlayerData.GetFlagStatus( "AWU" ) ) {
				UnlockAllWorlds();
			}
		}
	}

	#region ItemsUnlocker

	public static void UnlockAllHeroes() {

		PlayerData.SetFlagStatus( "AHU", true );

		foreach( PlayerModel pm in self.avialablePlayerModels ) {
			PlayerData.SetNPCUnlocked( pm.characterID );
		}

		if( OnAllHeroesUnlocked != null ) {
			OnAllHeroesUnlocked();
		}
	}

	public static void UnlockAllWorlds() {

		PlayerData.SetFlagStatus( "AWU", true );

		List<string> levels = LevelLoader.GetAllAvialableLevelsNames( "MainStory" );

		// Unlocks every world index first, then every level of each world; with two worlds of 3
		// and 5 maps this makes 2 world unlocks and 8 level unlocks.
		for( int i = 0, count = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds.Count; i < count; ++i ) {
			PlayerData.SetWorldUnlocked( i );
		}

		for( int j = 0, count = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds.Count; j < count; j++ ) {
			WorldData worldData = ScriptableSingleton<GameModeBaseStoryWorldSettings>.self.worlds[j];
			for( int k = 0, count1 = worldData.GetMapAssets().Count; k < count1; k++ ) {
				PlayerData.SetLevelUnlocked( j, k );
			}
		}

		if( OnAllWorldsUnlocked != null ) {
			OnAllWorldsUnlocked();
		}
	}

	public static void UnlockAllStuff() {

		// Sets its own flag, then each call below also sets its flag and raises its event, so both
		// OnAllHeroesUnlocked and OnAllWorldsUnlocked fire.
		PlayerData.SetFlagStatus( "ASU", true );
		UnlockAllHeroes();
		UnlockAllWorlds();
	}

	public static void UnlockUnlimitedConitunes() {

	}

	public static void UnlockNoAds() {

		PlayerData.SetFlagStatus( "NAU", true );
	}

	#endregion

	public static void AddVialsPackVideo() {

		PlayerData.AddVials( self.vialsForVideo );
	}

	public static void AddVialsPack1() {
		
		PlayerData.AddVials( 50 );
	}

	public static void AddVialsPack2() {
		
		PlayerData.AddVials( 150 );
	}

	public static void AddVialsPack3() {
		
		PlayerData.AddVials( 300 );
	}

	#region Unity methods

	protected override void Awake() {

		base.Awake();

		// A duplicate instance stops here, so the setup below, including the launch count
		// increment, runs on one instance.
		if( self != this )
			return;

		CheckPurchases();
		InitializeDevice();

		CodeStrippingGuard.Initialize();

		PlayerData.SetGameLaunchCount( PlayerData.GetGameLaunchCount() + 1 );

		// A count of 1 after the increment means first launch, so the first world, its first level
		// and the starting character are seeded.
		if( PlayerData.GetGameLaunchCount() == 1 ) {
			PlayerData.SetWorldUnlocked( 0 );
			PlayerData.SetLevelUnlocked( 0, 0 );
			PlayerData.SetNPCUnlocked( "profesor" );
			PlayerData.SetFlagStatus( "NHU", false );
		}

		SceneManager.sceneLoaded += OnSceneLoaded;

		if( SceneEditor.self ) {
			LoadLevel( SceneEditor.self.scene.name, typeof( GameModeBaseStory ) );
		}

		PlayerData.OnNPCUnlocked += ( string characterID ) => {
			shouldRecalculateCharactersCount = true;
		};
	}

	void OnSceneLoaded( UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode ) {

		if( scene.name == "LevelLoader" && !string.IsNullOrEmpty( levelToLoad ) ) {
			LoadLevel( levelToLoad, typeof( GameModeBaseStory ) );
			// Clearing the pending name matters because Loader itself loads LevelLoader again,
			// which raises this callback a second time.
			levelToLoad = string.Empty;
		}
	}

	#endregion

	#region Loading game modes.

	IEnumerator Loader( string level, int gameModeIndex ) {

		if( GameMode.current != null ) {
			DestroyImmediate( GameMode.current.gameObject );
		}

		Resources.UnloadUnusedAssets();
		AsyncOperation loading = SceneManager.LoadSceneAsync( "LevelLoader", LoadSceneMode.Single );
		// Waits until the LevelLoader scene has finished loading; the new mode is created only
		// after that.
		yield return loading;

		loading.allowSceneActivation = true;

		GameMode mode = Instantiate( avialableGameModes[gameModeIndex] );
		mode.Initialize();
		mode.StartLevel( level );
	}

	/**
	 * <summary>LoadLevel</summary>
	 * Loads the named level with the game mode at the given index.
	 * Goes to the level loader scene first.
	 */
	public void LoadLevel( string level, int gameModeIndex ) {

		// An empty level name or an index outside the game mode list returns silently without
		// loading.
		if( string.IsNullOrEmpty( level ) || gameModeIndex < 0 || gameModeIndex >= avialableGameModes.Count ) {
			return;
		}

		StartCoroutine( Loader( level, gameModeIndex ) );
	}

	/**
	 * <summary>LoadLevel</summary>
	 * Loads the named level with the game mode of the given type.
	 * Goes to the level loader scene first.
	 */
	public void LoadLevel( string level, System.Type gameModeType ) {

		// Matches the exact runtime type, so a subclass of the requested type is not found; the
		// first match wins.
		int gameModeIndex = avialableGameModes.FindIndex( x => x.GetType() == gameModeType );

		if( gameModeIndex != -1 ) {
			LoadLevel( level, gameModeIndex );
		} else {
			Debug.LogWarning( "Could not find game mode of type: " + gameModeType );
		}
	}

	#endregion
}
