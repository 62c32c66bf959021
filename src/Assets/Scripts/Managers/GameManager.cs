/*
 * Runs the game's flow between the menu, levels and statistics. Awake publishes the static
 * instance, disables physics collisions between several layer pairs, fixes the screen to landscape
 * and creates a "Scores" object carrying the high-score table. Start counts unlocked skins and
 * weapons, loads the global save, copies its completion flags into the skin and weapon lists, and
 * opens the main menu. startNewGame or continueGame picks a level with initLevel and loads its
 * scene plus "BasicScene"; the level's RoundManager then calls updatePlayerData, and endLevel
 * records rewards, advances the level, writes both saves and loads "Statistics". Music switching
 * also goes through here, with the game playlist rotated by Invoke.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Managers/GameManager")]
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake; other scripts reach the manager only through this field, so it is null until
	/// that Awake has run.
	/// </summary>
	public static GameManager instance;
	
	/// <summary>
	/// Number of skins whose Locked flag is false, counted once in Start; LastWeaponCount below is
	/// the same count for weapons.
	/// </summary>
	public int LastSkinCount = 0;
	public int LastWeaponCount = 0;
	
	public string m_MenuMusic;
	/// <summary>
	/// Resource names of the in-game tracks; PlayGameMusic and ChangeGameMusic index into it and
	/// take modulo by its Length, so it needs at least one entry.
	/// </summary>
	public string[] m_GameMusic;
	public string m_BossMusic;
	public string m_ScoresLink = "http://highscores.example/missd.php";
	/// <summary>
	/// Position in m_GameMusic of the track ChangeGameMusic will play next.
	/// </summary>
	private int m_Index;
	
	/// <summary>
	/// Set by initLevel; Levels.None means the last level has been finished and the next step is
	/// the main menu.
	/// </summary>
	private Levels m_currentLevel;
	private LevelData m_currentLevelData;
	private Regime m_regime;
	/// <summary>
	/// Per-run save: created fresh by startNewGame or filled by continueGame, and null before
	/// either has run.
	/// </summary>
	private GameSaveData m_currentSaveData;
	private GlobalSaveData m_currentGlobalSaveData;
	
	//Leaderboard
	private HiscoreTable m_Scores;
	
	/// <summary>
	/// Replaced by the saved stats object in updatePlayerData and written back into the save in
	/// updateSaveData.
	/// </summary>
	private GameStats m_Stats = new GameStats();
	
	#region Methods
	private void Awake() {
		instance = this;
		
		// These pairs stay disabled for the whole session, so for example the player's weapon
		// never collides with the player's own animation, enemy parts or level borders.
		Physics.IgnoreLayerCollision(10, 11, true); //PlayerAnimation<->PlayerWeapon
		Physics.IgnoreLayerCollision(11, 10, true); //PlayerWeapon<->PlayerAnimation
		Physics.IgnoreLayerCollision(12, 11, true); //EnemyPart<->PlayerWeapon
		
		Physics.IgnoreLayerCollision(12, 12, true); //EnemyPart<->EnemyPart
		Physics.IgnoreLayerCollision(12, 13, true); //EnemyPart<->Border
		Physics.IgnoreLayerCollision(0, 13, true); 	//Default <->Border
		Physics.IgnoreLayerCollision(11, 13, true); //PlayerWeapon	 <->Border
		Physics.IgnoreLayerCollision(13, 13, true); //Border <->Border
		Physics.IgnoreLayerCollision(13, 14, true); //Border <->Door
		Physics.IgnoreLayerCollision(11, 14, true); //PlayerWeapon <->Door

		// Stays Menu until startNewGame or continueGame switches it to Game; startMainMenu sets it
		// back.
		m_regime = Regime.Menu;

		Application.targetFrameRate = 60;
		Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
		
		//Подключение к Tapjoy SDK.
		TapjoyConnect.init("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
		
		//Инициализация класса IabAndroid.
		IABAndroid.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		
		// Create a gameobject to add the HiscoreTable Script, which is not tied to any object in the heierarchy
		GameObject gameObject = new GameObject("Scores");
		
		// Attach a script that doesn't delete when a new level loads
		gameObject.AddComponent(typeof(DontDestroyThisOnLoad));
		
		// Attach the Hiscore Script
		m_Scores = (HiscoreTable)gameObject.AddComponent(typeof(HiscoreTable));
		// The table is initialised with m_ScoresLink and the name "Scores".
		m_Scores.Initialize(m_ScoresLink, "Scores");
	}
	
	public Levels CurrentLevel {
		get {
			return m_currentLevel;
		}
	}
	
	public LevelData CurrentLevelData {
		get {
			return m_currentLevelData;
		}
	}
	
	public Regime regime {
		get {
			return m_regime;
		}
	}
	
	public GameSaveData CurrentSaveData{
		get{
			return m_currentSaveData;
		}
	}
	
	public GameStats Stats{
		get{
			return m_Stats;
		}
	}
	
	public HiscoreTable Scores {
        get {
            return m_Scores;
        }
    }
	
	private void Start() {
		LastSkinCount = 0;
		foreach(KeyValuePair<int, PlayerSkin> pair in PlayerSkin.List) {
			if(!pair.Value.Locked) LastSkinCount ++;
		}
		
		LastWeaponCount = 0;
		foreach(KeyValuePair<int, PlayerWeapon> pair in PlayerWeapon.List) {
			if(!pair.Value.Locked) LastWeaponCount ++;
		}
		
		// The global save must be loaded first, because updateCompleteSkinWeapon copies its flags
		// into the skin and weapon lists.
		loadGLobalSave();
		updateCompleteSkinWeapon();
		
		startMainMenu();
	}
	
	private void Update() {
		
	}
	
	/// <summary>
	/// Stores 1 under the key "ITEM_" plus the id, e.g. id "7" becomes PlayerPrefs key "ITEM_7".
	/// </summary>
	public void UnlockItem(string _ItemID) {
		PlayerPrefs.SetInt("ITEM_" + _ItemID, 1);
	}
	
	public bool IsUnlockedItem(string _ItemID) {
		return true;
	}
	
	/// <summary>
	/// The next level is the Levels value one above the current one, so the enum's declaration
	/// order is the play order. This only prepares the level data; nextLevel or endLevel does the
	/// loading.
	/// </summary>
	public void initNextLevel() {
		if(m_currentLevel != Levels.Village)
			initLevel(m_currentLevel+1);
		else{
			m_currentLevel = Levels.None;
		}
	}
	
	public void nextLevel() {
		if(m_currentLevel != Levels.None) {
			GUIManager.instance.ShowLoadingScreen();
			// LoadLevel replaces the open scenes with the level scene, then the shared
			// "BasicScene" is added on top of it.
			Application.LoadLevel(m_currentLevelData.m_nameScene);
			Application.LoadLevelAdditive("BasicScene");
		}
		else {
			startMainMenu();
		}
	}
	
	public void startMainMenu(){
		PlayMenuMusic();
		
		m_regime = Regime.Menu;
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// The save data and level data must exist before the scenes load, because RoundManager.Start
	/// reads CurrentSaveData.Wave and updatePlayerData copies from it.
	/// </summary>
	public void startNewGame() {
		m_regime = Regime.Game;
		SoundManager.instance.StopAllMusic();
		GUIManager.instance.ShowLoadingScreen();
		m_currentSaveData = new GameSaveData();
		initLevel(Levels.Bath);
		Application.LoadLevel(m_currentLevelData.m_nameScene);
		Application.LoadLevelAdditive("BasicScene");
	}
	
	public void continueGame() {
		m_regime = Regime.Game;
		// Without a save this falls back to a new game. The saved scene name is mapped back to a
		// level by getLevelByName.
		if(SaveLoad.HaveSave) {
			SoundManager.instance.StopAllMusic();
			
			GUIManager.instance.ShowLoadingScreen();
			SaveLoad.Load(out m_currentSaveData);
			initLevel(getLevelByName(m_currentSaveData.Name));
			Application.LoadLevel(m_currentLevelData.m_nameScene);
			Application.LoadLevelAdditive("BasicScene");
		}
		else {
			startNewGame();
		}
	}
	
	/// <summary>
	/// Called from RoundManager.Start once the level is active; it needs Player.instance,
	/// WaveManager.instance and a non-null m_currentSaveData. It is the inverse of updateSaveData.
	/// </summary>
	public void updatePlayerData() {
		Player.instance.Hp = m_currentSaveData.Hp;
		Player.instance.furyValue = m_currentSaveData.Fury;
		Player.instance.changeSkin(m_currentSaveData.Skin);
		Player.instance.changeWeapon(m_currentSaveData.Weapon);
		WaveManager.instance.setCurrentWave(m_currentSaveData.Wave);
		m_Stats = m_currentSaveData.Stats;
	}
	
	public void saveGame() {
		// The save data is refreshed from the live player first, so the saved file matches the
		// current state.
		updateSaveData();
		SaveLoad.Save(m_currentSaveData);
	}
	
	public void saveGameDeathStat() {
		// Writes the save data as it was last captured, without refreshing it from the player.
		SaveLoad.SaveDeath(m_currentSaveData);
	}
	
	public void endLevel() {
		
		// This must come before initNextLevel, because it rewards the level that was just
		// finished, read from m_currentLevel. After Village the run save is deleted. Otherwise HP
		// is reset to 100 and saved under the next level's scene name, which updateSaveData reads
		// from the data that initNextLevel just replaced.
		updateProgressGame();
		
		initNextLevel();
		if(m_currentLevel == Levels.None) {
			SaveLoad.deleteSave();
		}
		else {
			Player.instance.Hp = 100;
			saveGame();
		}
		
		saveGameGlobal();
		
		Application.LoadLevel("Statistics");
	}
	#endregion
	
	#region Private methods
	private void loadGLobalSave() {
		SaveLoad.LoadGlobal(out m_currentGlobalSaveData);
	}
	
	private void updateSaveData() {
		m_currentSaveData.Name = m_currentLevelData.m_nameScene;
		m_currentSaveData.Wave = WaveManager.instance.curIndexWave;
		m_currentSaveData.Fury = Player.instance.furyValue;
		// HP is saved as at least 20, e.g. 5 is saved as 20 and 80 stays 80.
		m_currentSaveData.Hp = Player.instance.Hp < 20 ? 20 : Player.instance.Hp;
		m_currentSaveData.Skin = Player.instance.SkinID;
		m_currentSaveData.Weapon = Player.instance.WeaponID;
		m_currentSaveData.Stats = m_Stats;
	}
	
	/// <summary>
	/// Copies the Complete flags from the skin and weapon lists into the global save;
	/// updateCompleteSkinWeapon does the reverse after loading.
	/// </summary>
	private void updateCompleteSkinWeaponSaveData() {
		m_currentGlobalSaveData.CompleteSkinLara = PlayerSkin.List[PlayerSkin.LARA].Complete;
		m_currentGlobalSaveData.CompleteSkinRambo = PlayerSkin.List[PlayerSkin.REMBO].Complete;
		m_currentGlobalSaveData.CompleteSkinCorsette = PlayerSkin.List[PlayerSkin.CORSETTE].Complete;
		
		m_currentGlobalSaveData.CompleteWeaponWhip = PlayerWeapon.List[PlayerWeapon.WHIP].Complete;
		m_currentGlobalSaveData.CompleteWeaponSword = PlayerWeapon.List[PlayerWeapon.SWORD].Complete;
		m_currentGlobalSaveData.CompleteWeaponBHammer = PlayerWeapon.List[PlayerWeapon.BLACKSMITH_HAMMER].Complete;
		m_currentGlobalSaveData.CompleteWeaponBKnife = PlayerWeapon.List[PlayerWeapon.BUTCHER_KNIFE].Complete;
		m_currentGlobalSaveData.CompleteWeaponEAxe = PlayerWeapon.List[PlayerWeapon.EXECUTIONER_AXE].Complete;
	}
	
	private void updateCompleteSkinWeapon() {
		PlayerSkin.List[PlayerSkin.LARA].Complete = m_currentGlobalSaveData.CompleteSkinLara;
		PlayerSkin.List[PlayerSkin.REMBO].Complete = m_currentGlobalSaveData.CompleteSkinRambo;
		PlayerSkin.List[PlayerSkin.CORSETTE].Complete = m_currentGlobalSaveData.CompleteSkinCorsette;
		
		PlayerWeapon.List[PlayerWeapon.WHIP].Complete = m_currentGlobalSaveData.CompleteWeaponWhip;
		PlayerWeapon.List[PlayerWeapon.SWORD].Complete = m_currentGlobalSaveData.CompleteWeaponSword;
		PlayerWeapon.List[PlayerWeapon.BLACKSMITH_HAMMER].Complete = m_currentGlobalSaveData.CompleteWeaponBHammer;
		PlayerWeapon.List[PlayerWeapon.BUTCHER_KNIFE].Complete = m_currentGlobalSaveData.CompleteWeaponBKnife;
		PlayerWeapon.List[PlayerWeapon.EXECUTIONER_AXE].Complete = m_currentGlobalSaveData.CompleteWeaponEAxe;
	}
	
	private Levels getLevelByName(string name) {
		// An exact, case-sensitive match against the m_nameScene values set in initLevel; any
		// other name, including null, gives Bath.
		if(name == "level_bath") {
			return Levels.Bath;
		}
		if(name == "bridge_1") {
			return Levels.Bridge_1;
		}
		if(name == "bridge_2") {
			return Levels.Bridge_2;
		}
		if(name == "bridge_3") {
			return Levels.Bridge_3;
		}
		if(name == "Tree") {
			return Levels.Tree;
		}
		if(name == "village") {
			return Levels.Village;
		}
		return Levels.Bath;
	}
	
	private void saveGameGlobal() {
		updateCompleteSkinWeaponSaveData();
		SaveLoad.SaveGlobal(m_currentGlobalSaveData);
	}
	
	private void updateProgressGame() {
		// Bath, Bridge_3, Tree and Village mark their rewards Complete; the first three also equip
		// the reward on the player. Levels with no case grant nothing.
		switch(m_currentLevel) {
			case Levels.Bath:
				PlayerSkin.List[PlayerSkin.LARA].Complete = true;
				PlayerWeapon.List[PlayerWeapon.SWORD].Complete = true;
				PlayerWeapon.List[PlayerWeapon.WHIP].Complete = true;
				Player.instance.changeSkin(PlayerSkin.LARA);
				Player.instance.changeWeapon(PlayerWeapon.WHIP);
				break;

			case Levels.Bridge_3:
				PlayerSkin.List[PlayerSkin.REMBO].Complete = true;
				PlayerWeapon.List[PlayerWeapon.BLACKSMITH_HAMMER].Complete = true;
				Player.instance.changeSkin(PlayerSkin.REMBO);
				Player.instance.changeWeapon(PlayerWeapon.BLACKSMITH_HAMMER);
				break;
			
			case Levels.Tree:
				PlayerWeapon.List[PlayerWeapon.BUTCHER_KNIFE].Complete = true;
				Player.instance.changeWeapon(PlayerWeapon.BUTCHER_KNIFE);
				break;

			case Levels.Village:
				PlayerSkin.List[PlayerSkin.CORSETTE].Complete = true;
				PlayerWeapon.List[PlayerWeapon.EXECUTIONER_AXE].Complete = true;
				break;
		}
	}
	
	/// <summary>
	/// m_currentLevel changes even when no case matches (e.g. None), and in that case
	/// m_currentLevelData keeps the previous level's data. Bounds are symmetric around zero, e.g.
	/// Bath spans x from -6 to 6 and y from -20 to 20.
	/// </summary>
	private void initLevel(Levels level) {
		m_currentLevel = level;
		LevelData data;
		data = new LevelData();
		switch(m_currentLevel) {
		case Levels.Bath:
			data.m_maxX = 6;
			data.m_minX = -6;
			data.m_maxY = 20;
			data.m_minY = -20;
			data.m_nameScene = "level_bath";
			m_currentLevelData = data;
			break;
		case Levels.Bridge_1:
			data.m_maxX = 20;
			data.m_minX = -20;
			data.m_maxY = 20;
			data.m_minY = -20;
			data.m_nameScene = "bridge_1";
			m_currentLevelData = data;
			break;
		case Levels.Bridge_2:
			data.m_maxX = 20;
			data.m_minX = -20;
			data.m_maxY = 20;
			data.m_minY = -20;
			data.m_nameScene = "bridge_2";
			m_currentLevelData = data;
			break;
		case Levels.Bridge_3:
			data.m_maxX = 20;
			data.m_minX = -20;
			data.m_maxY = 20;
			data.m_minY = -20;
			data.m_nameScene = "bridge_3";
			m_currentLevelData = data;
			break;
		case Levels.Tree:
			data.m_maxX = 20;
			data.m_minX = -20;
			data.m_maxY = 30;
			data.m_minY = -30;
			data.m_nameScene = "Tree";
			m_currentLevelData = data;
			break;
		case Levels.Village:
			data.m_maxX = 20;
			data.m_minX = -20;
			data.m_maxY = 20;
			data.m_minY = -20;
			data.m_nameScene = "village";
			m_currentLevelData = data;
			break;
		}
	}

	///////////////////

    public void PlayMenuMusic() {
        // Each Play method cancels the pending playlist rotation, so a scheduled ChangeGameMusic
        // cannot replace menu or boss music.
        CancelInvoke("ChangeGameMusic");
        SoundManager.instance.PlayMusic(m_MenuMusic, true);
    }
	
	public void PlayGameMusic() {
        CancelInvoke("ChangeGameMusic");
		
        m_Index = UnityEngine.Random.Range(0, m_GameMusic.Length);
        ChangeGameMusic();
    }

    public void PlayBossMusic() {
        CancelInvoke("ChangeGameMusic");
        SoundManager.instance.PlayMusic(m_BossMusic, true);
    }
	
	/// <summary>
	/// The track plays looped and the next change is scheduled after four clip lengths, e.g. a 60 s
	/// clip changes after 240 s. If the clip fails to load, no change is scheduled and the rotation
	/// stops. The index wraps, e.g. with 3 tracks index 2 goes to 0.
	/// </summary>
	private void ChangeGameMusic() {
        AudioClip clip = SoundManager.instance.PlayMusic(m_GameMusic[m_Index], true);
        if(clip != null) {
            Invoke("ChangeGameMusic", 4*clip.length);
        }
		
        m_Index = (m_Index+1)%m_GameMusic.Length;
    }
	#endregion
}
