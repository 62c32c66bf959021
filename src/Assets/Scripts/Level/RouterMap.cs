/*
 * Holds the player's save state and stores it in Unity PlayerPrefs. GameSaveData carries one run's
 * level name, wave, health, fury, skin, weapon and a GameStats block, and GlobalSaveData carries
 * unlock flags. SaveLoad writes each field under its own key and marks a run save with a
 * SaveVersion key that HaveSave tests. Load and LoadGlobal build fresh objects, filling in
 * defaults for missing keys. deleteSave removes only the run keys, so the global flags survive it.
 */
using UnityEngine;

public class RouterMap
{
	public RouterMap ()
	{
	}
}

public class GameSaveData
{
	/// <summary>
	/// These values are what a new game starts with; Load supplies the same name and HP when those
	/// keys are missing.
	/// </summary>
	private string m_name = "level_bath";
	private int m_wave = 0;
	private int m_hp = 100;
	private int m_fury = 0;
	private int m_skin = PlayerSkin.TOWEL;
	private int m_weapon = PlayerWeapon.BRUSH;
	/// <summary>
	/// Stats is created here so Load can set its fields directly.
	/// </summary>
	private GameStats m_stats = new GameStats();
	
	public GameSaveData ()
	{
	}

	public int Fury {
		get { return m_fury; }
		set { m_fury = value; }
	}

	public int Hp {
		get { return m_hp; }
		set { m_hp = value; }
	}

	public string Name {
		get { return m_name; }
		set { m_name = value; }
	}

	public int Wave {
		get { return m_wave; }
		set { m_wave = value; }
	}

	public int Skin {
		get { return m_skin; }
		set { m_skin = value; }
	}
	
	public int Weapon {
		get { return m_weapon; }
		set { m_weapon = value; }
	}
	
	public GameStats Stats {
		get { return m_stats; }
		set { m_stats = value; }
	}
	
	/// <summary>
	/// Gives name, wave, hp, fury, skin and weapon separated by commas, then Stats' own text on a
	/// new line; Save and Load log this string.
	/// </summary>
	public override string ToString() {
		return "Save: "+Name+", "+Wave+", "+Hp+", "+Fury+", "+Skin+", "+Weapon+"\n"+Stats;
	}

}

/// <summary>
/// Global save data.
/// Saved on any progress and neved deleted
/// </summary>
public class GlobalSaveData
{
	// open or not skins and weapon
	private bool m_completeSkinLara = false;
	private bool m_completeSkinRambo = false;
	private bool m_completeSkinCorsette = false;
	private bool m_completeWeaponSword = false;
	private bool m_completeWeaponWhip = false;
	private bool m_completeWeaponBHammer = false;
	private bool m_completeWeaponBKnife = false;
	private bool m_completeWeaponEAxe = false;

	public GlobalSaveData ()
	{
	}
	
	public bool CompleteSkinCorsette {
		get { return m_completeSkinCorsette; }
		set { m_completeSkinCorsette = value; }
	}

	public bool CompleteSkinLara {
		get { return m_completeSkinLara; }
		set { m_completeSkinLara = value; }
	}

	public bool CompleteSkinRambo {
		get { return m_completeSkinRambo; }
		set { m_completeSkinRambo = value; }
	}

	public bool CompleteWeaponBHammer {
		get { return m_completeWeaponBHammer; }
		set { m_completeWeaponBHammer = value; }
	}

	public bool CompleteWeaponBKnife {
		get { return m_completeWeaponBKnife; }
		set { m_completeWeaponBKnife = value; }
	}

	public bool CompleteWeaponEAxe {
		get { return m_completeWeaponEAxe; }
		set { m_completeWeaponEAxe = value; }
	}

	public bool CompleteWeaponSword {
		get { return m_completeWeaponSword; }
		set { m_completeWeaponSword = value; }
	}

	public bool CompleteWeaponWhip {
		get { return m_completeWeaponWhip; }
		set { m_completeWeaponWhip = value; }
	}
}

/// <summary>
/// Only static helpers. Each value maps one-to-one onto a PlayerPrefs key, so key names must match
/// across Save, Load and deleteSave.
/// </summary>
public class SaveLoad
{
	public SaveLoad ()
	{
	}
	
	public static bool HaveSave {
		get {
			// Any nonzero SaveVersion counts as a save; a missing key reads as 0, meaning no save.
			return PlayerPrefs.GetInt ("SaveVersion", 0) == 0 ? false : true;
		}
	}
	
	public static void Save(GameSaveData data) {
		// SaveVersion is the only key HaveSave looks at.
		PlayerPrefs.SetInt ("SaveVersion", 1);
		PlayerPrefs.SetString ("LevelName", data.Name);
		PlayerPrefs.SetInt ("Wave", data.Wave);
		PlayerPrefs.SetInt ("PlayerHP", data.Hp);
		PlayerPrefs.SetInt ("PlayerFURY", data.Fury);
		PlayerPrefs.SetInt ("PlayerSkin", data.Skin);
		PlayerPrefs.SetInt ("PlayerWeapon", data.Weapon);

		PlayerPrefs.SetInt ("Stats_Scores", data.Stats.Scores);
		PlayerPrefs.SetInt ("Stats_Hits", data.Stats.Hits);
		PlayerPrefs.SetInt ("Stats_Kills", data.Stats.Kills);
		PlayerPrefs.SetInt ("Stats_Combos", data.Stats.Combos);
		PlayerPrefs.SetInt ("Stats_Fatality", data.Stats.Fatality);
		PlayerPrefs.SetInt ("Stats_HPCollected", data.Stats.HPCollected);
		PlayerPrefs.SetInt ("Stats_FuryCollected", data.Stats.FuryCollected);
		PlayerPrefs.SetInt ("Stats_FuryAttacks", data.Stats.FuryAttacks);
		PlayerPrefs.SetInt ("Stats_Deaths", data.Stats.Deaths); 
		
		Debug.Log ("Save: "+data);
	}
	
	/// <summary>
	/// Only score and deaths are written; the other stored stats and run fields keep whatever the
	/// last Save wrote, and SaveVersion is not set here.
	/// </summary>
	public static void SaveDeath(GameSaveData data) {
		PlayerPrefs.SetInt ("Stats_Scores", data.Stats.Scores);
		PlayerPrefs.SetInt ("Stats_Deaths", data.Stats.Deaths); 
	}
	
	public static void deleteSave() {
		// Removing SaveVersion makes HaveSave false; the global unlock keys are left in place.
		PlayerPrefs.DeleteKey("SaveVersion");
		PlayerPrefs.DeleteKey("LevelName");
		PlayerPrefs.DeleteKey("Wave");
		PlayerPrefs.DeleteKey("PlayerHP");
		PlayerPrefs.DeleteKey("PlayerFURY");
		PlayerPrefs.DeleteKey("PlayerSkin");
		PlayerPrefs.DeleteKey("PlayerWeapon");

		PlayerPrefs.DeleteKey("Stats_Scores");
		PlayerPrefs.DeleteKey("Stats_Hits");
		PlayerPrefs.DeleteKey("Stats_Kills");
		PlayerPrefs.DeleteKey("Stats_Combos");
		PlayerPrefs.DeleteKey("Stats_Fatality");
		PlayerPrefs.DeleteKey("Stats_HPCollected");
		PlayerPrefs.DeleteKey("Stats_FuryCollected");
		PlayerPrefs.DeleteKey("Stats_FuryAttacks");
		PlayerPrefs.DeleteKey("Stats_Deaths");
	}
	
	//-------------------
	
	public static void SaveGlobal(GlobalSaveData data) {
		PlayerPrefs.SetInt ("SaveGloablVersion", 1);
		
		// Flags are stored as ints, 1 for true and 0 for false.
		PlayerPrefs.SetInt ("CompleteSkinLara", data.CompleteSkinLara ? 1: 0);
		PlayerPrefs.SetInt ("CompleteSkinRambo", data.CompleteSkinRambo ? 1: 0);
		PlayerPrefs.SetInt ("CompleteSkinCorsette", data.CompleteSkinCorsette ? 1: 0);
		PlayerPrefs.SetInt ("CompleteWeaponWhip", data.CompleteWeaponWhip ? 1: 0);
		PlayerPrefs.SetInt ("CompleteWeaponSword", data.CompleteWeaponSword ? 1: 0);
		PlayerPrefs.SetInt ("CompleteWeaponBHammer", data.CompleteWeaponBHammer ? 1: 0);
		PlayerPrefs.SetInt ("CompleteWeaponBKnife", data.CompleteWeaponBKnife ? 1: 0);
		PlayerPrefs.SetInt ("CompleteWeaponEAxe", data.CompleteWeaponEAxe ? 1: 0);
	}

	//-------------------
	
	public static void Load(out GameSaveData data) {
		// The out parameter always receives a new object, so a caller's previous instance is not
		// modified.
		data = new GameSaveData ();
		// Name defaults to level_bath and HP to 100. Every GetInt without a default returns 0 for
		// a missing key, so Skin and Weapon become 0 rather than the constructor's
		// PlayerSkin.TOWEL and PlayerWeapon.BRUSH.
		data.Name = PlayerPrefs.GetString ("LevelName", "level_bath");
		data.Wave = PlayerPrefs.GetInt ("Wave");
		data.Hp = PlayerPrefs.GetInt ("PlayerHP", 100);
		data.Fury = PlayerPrefs.GetInt ("PlayerFURY");
		data.Skin = PlayerPrefs.GetInt ("PlayerSkin");
		data.Weapon = PlayerPrefs.GetInt ("PlayerWeapon");
		
		data.Stats.Scores = PlayerPrefs.GetInt ("Stats_Scores");
		data.Stats.Hits = PlayerPrefs.GetInt ("Stats_Hits");
		data.Stats.Kills = PlayerPrefs.GetInt ("Stats_Kills");
		data.Stats.Combos = PlayerPrefs.GetInt ("Stats_Combos");
		data.Stats.Fatality = PlayerPrefs.GetInt ("Stats_Fatality");
		data.Stats.HPCollected = PlayerPrefs.GetInt ("Stats_HPCollected");
		data.Stats.FuryCollected = PlayerPrefs.GetInt ("Stats_FuryCollected");
		data.Stats.FuryAttacks = PlayerPrefs.GetInt ("Stats_FuryAttacks");
		data.Stats.Deaths = PlayerPrefs.GetInt ("Stats_Deaths");

		Debug.Log ("Load: "+data);
	}
	
	public static void LoadGlobal(out GlobalSaveData data) {
		data = new GlobalSaveData();
		// Only a stored 1 reads as true; a missing key or any other value reads as false.
		data.CompleteSkinLara = PlayerPrefs.GetInt ("CompleteSkinLara") == 1 ? true : false;
		data.CompleteSkinRambo = PlayerPrefs.GetInt ("CompleteSkinRambo") == 1 ? true : false;
		data.CompleteSkinCorsette = PlayerPrefs.GetInt ("CompleteSkinCorsette") == 1 ? true : false;
		data.CompleteWeaponWhip = PlayerPrefs.GetInt ("CompleteWeaponWhip") == 1 ? true : false;
		data.CompleteWeaponSword = PlayerPrefs.GetInt ("CompleteWeaponSword") == 1 ? true : false;
		data.CompleteWeaponBHammer = PlayerPrefs.GetInt ("CompleteWeaponBHammer") == 1 ? true : false;
		data.CompleteWeaponBKnife = PlayerPrefs.GetInt ("CompleteWeaponBKnife") == 1 ? true : false;
		data.CompleteWeaponEAxe = PlayerPrefs.GetInt ("CompleteWeaponEAxe") == 1 ? true : false;
	}
}
