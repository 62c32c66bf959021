/*
 * Controls a single loaded level. Awake registers the instance and finds the named position nodes
 * under m_positions. Start activates BasicScene and the level, places the player, has GameManager
 * restore the saved state, then plays the intro movie on wave 0 or goes straight to the game
 * music. endLevel leads to BeginLevelEvent, after an optional 5 s fade, then to the end movie and
 * LoadStats, which destroys the level objects and calls GameManager.endLevel. It also keeps the
 * list of live creatures.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Managers/RoundManager")]
public class RoundManager : MonoBehaviour {
	public static RoundManager instance;
	
	//positions
	public Transform m_positions;
	
	public GameObject m_gameLevel;
	public GameObject m_levelMesh;
	private int m_countDeadCreature;
	
	/// <summary>
	/// Holds Mobile2 creatures added by addCreature and removed by deathCreature; 8 is only the
	/// starting capacity.
	/// </summary>
	private System.Collections.ArrayList m_creatures = new System.Collections.ArrayList(8);

	public Transform m_startPosition;
	
	private Transform m_startBossPosition;
	private Transform m_KillBossPos_Boss;
	private Transform m_KillBossPos_Player;
	
	//Сам уровень
	private GameObject m_basicScene;
	private MovieManager m_MovieManager;
	private bool m_endLevel;
	private bool m_levelComplete;
	private BonusesSystem m_bonusSystem;
	
	
	#region Methods
	private void Awake() {
		instance = this;
		
		// The found node replaces any StartPosition assigned in the inspector.
		m_startPosition = Utils.FindNode(m_positions, "StartPosition");
		m_startBossPosition = Utils.FindNode(m_positions, "StartBoss");
		m_KillBossPos_Boss = Utils.FindNode(m_positions, "KillBoss_Boss");
		m_KillBossPos_Player = Utils.FindNode(m_positions, "KillBoss_Player");
		
	}
	public BonusesSystem BonusSystem {
		get {
			return m_bonusSystem;
		}
	}

	public MovieManager MovieManager {
		get {
			return m_MovieManager;
		}
	}
	
	public Transform KillBossPosBoss {
		get {
			return m_KillBossPos_Boss;
		}
	}
	
	public Transform KillBossPosPlayer {
		get {
			return m_KillBossPos_Player;
		}
	}
	
	public Transform StartBossPosition {
		get {
			return m_startBossPosition;
		}
	}
	
	public Transform StartPosition {
		get {
			return m_startPosition;
		}
	}
	
	/// <summary>
	/// True from BeginLevelEvent onward, while LevelComplete is true only between endLevel and
	/// BeginLevelEvent.
	/// </summary>
	public bool EndLevel {
		get {
			return m_endLevel;
		}
	}
	
	public bool LevelComplete{
		get{
			return m_levelComplete;
		}
	}
	private void Start() {
		// A new bonus system is created for each level, because each level has its own
		// RoundManager.
		m_bonusSystem = new BonusesSystem();
		
		m_basicScene = GameObject.FindGameObjectWithTag("BasicScene");
		if(m_basicScene != null) {
			Utils.ActivateHierarchy(m_basicScene, true);
		}
		
		Resources.UnloadUnusedAssets();
		
		Utils.ActivateHierarchy(m_gameLevel, true);
		// The player is placed before updatePlayerData restores HP, fury, skin, weapon, wave and
		// stats from the save.
		Player.instance.setPosition(m_startPosition.position);
		GameManager.instance.updatePlayerData();
		
		CameraControl.instance.animCamera(CameraAnim.PREPARE_VIEW);
		m_endLevel = false;
		
		//Start Game
		m_MovieManager = gameObject.GetComponent<MovieManager>();
		
		// On wave 0, the intro movie hides the loading screen and starts the music through the
		// callback; otherwise both happen here directly.
		if(GameManager.instance.CurrentSaveData.Wave == 0) {
			m_MovieManager.PlayBeginScene(delegate() {
				GameManager.instance.PlayGameMusic();
			});
		}
		else {
			GUIManager.instance.HideLoadingScreen();
			GameManager.instance.PlayGameMusic();
		}
	}
	
	public void endLevel(bool wait) {
		m_levelComplete = true;
		if(wait) {
			// The fade lasts as long as the 5 s Invoke delay; without waiting, BeginLevelEvent is
			// still deferred through Invoke with zero delay.
			GUIGame.instance.m_fadeScene.addFadeData(new FadeData(3, 5, true));
			GUIGame.instance.m_fadeScene.startFade();
			
			Invoke("BeginLevelEvent", 5);
		}
		else {
			Invoke("BeginLevelEvent", 0);
		}
	}
	
	private void BeginLevelEvent(){
		m_levelComplete = false;
		m_endLevel = true;
		SoundManager.instance.StopAllMusic();
		// The end movie's callback is LoadStats, so the level is torn down only after the movie.
		m_MovieManager.PlayEndScene(LoadStats);
	}
	
	private void LoadStats() {
		ComboSystem.getInstance().Clear();
		
		m_basicScene = GameObject.FindGameObjectWithTag("BasicScene");
		// BasicScene is looked up again by tag and destroyed together with the level objects
		// before GameManager.endLevel loads "Statistics".
		Destroy(m_basicScene);
		Destroy(m_gameLevel);
		Destroy(m_levelMesh);
		Resources.UnloadUnusedAssets();

		GameManager.instance.endLevel();
	}
	
	public void playBossCutScene() {
		if(m_MovieManager != null) {
			// The player is moved to the level start before the boss movie. Before Start has run,
			// m_MovieManager is null, so only the boss music plays.
			Player.instance.setPosition(instance.m_startPosition.position);
			m_MovieManager.PlayBossScene(delegate() {
				GameManager.instance.PlayBossMusic();
			});
		}
		else {
			GameManager.instance.PlayBossMusic();
		}
	}
	
	public System.Collections.ArrayList getCreatures() {
		return m_creatures;
	}
	
	public void addCreature(Mobile2 creature) {
		m_creatures.Add(creature);
	}
	
	public int getCreaturesCount() {
		return m_creatures.Count;
	}
	
	public void deathCreature(Mobile2 creature) {
		// Removing a creature that is not in the list changes nothing, but the death counter still
		// increases.
		m_creatures.Remove(creature);
		m_countDeadCreature++;
	}
	#endregion
}
