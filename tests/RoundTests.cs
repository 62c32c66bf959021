// In-level jobs: pause menu, level end, death, saves, music, level effects, the pathfinding view.
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class RoundTests
{
	[Fact]
	public void PauseMenuOpensArmoryHelpAndExit()
	{
		Play.Boot();
		Play.NewGame();
		Play.Wait(3);
		Player.instance.changeSkin(PlayerSkin.REMBO);

		Play.Tap(860, 30);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("sprite GUI atlas (702, 0) at (256, 0, 194x139)", Play.Screen());

		// armory: Lara and the sword, then back
		Play.Tap(600, 50);
		Play.Frames(2);
		Assert.Contains("sprite ArmoryGUI atlas (0, 768)", Play.Screen());
		Assert.Contains("wearing Demon Girl Rembo(Clone)", Play.Screen());
		Play.Tap(193, 110);
		Play.Tap(109, 350);
		Play.Tap(100, 720);
		Play.Frames(2);
		Assert.Equal(PlayerSkin.LARA, Player.instance.SkinID);
		Assert.Equal(PlayerWeapon.SWORD, Player.instance.WeaponID);

		// help until a tap
		Play.Tap(350, 60);
		Play.Frames(1);
		Assert.NotNull(Play.Item("Texture", "helpmenu"));
		Play.Tap(500, 400);
		Play.Frames(1);
		Assert.Null(Play.Item("Texture", "helpmenu"));

		// exit: No closes the window, a tap elsewhere resumes
		Play.Tap(900, 50);
		Play.Frames(1);
		Assert.NotNull(Play.Item("Label", "Exit to main menu?"));
		Play.TapItem("Button", "No");
		Play.Frames(1);
		Assert.Null(Play.Item("Label", "Exit to main menu?"));
		Play.Tap(500, 400);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("sprite GUI atlas (81, 44) at (807, 0, 114x65)", Play.Screen());

		// exit: Yes goes to the main menu
		Play.Tap(860, 30);
		Play.Tap(900, 50);
		Play.Frames(1);
		Play.TapItem("Button", "Yes");
		Play.Frames(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LevelEndUnlocksSavesShowsStatisticsAndGoesOn()
	{
		string prefs = TempPrefs();
		Play.Boot(prefs);
		Play.NewGame();
		Play.Wait(3);

		BeatLevel();
		Play.Frames(2);
		Assert.NotNull(Play.Item("Label", "Level Complete"));
		// three seconds on, the screen fades to black over two
		Play.Wait(3.5f);
		float alpha = Play.Item("Texture", "black").alpha;
		Play.Wait(1);
		Assert.True(alpha > 0 && alpha < Play.Item("Texture", "black").alpha && Play.Item("Texture", "black").alpha < 1, Play.Screen());
		Play.Wait(3.5f);
		Assert.Equal("Statistics", Application.loadedLevelName);
		Assert.True(PlayerSkin.List[PlayerSkin.LARA].Complete);
		Assert.True(SaveLoad.HaveSave);
		Assert.Equal("bridge_1", PlayerPrefs.GetString("LevelName", ""));
		Assert.Equal(1, PlayerPrefs.GetInt("CompleteWeaponWhip"));

		Play.Frames(1);
		Assert.NotNull(Play.Item("Label", "Statistics"));
		Play.Tap(500, 400);
		Play.Frames(3);
		Assert.Equal("bridge_1", Application.loadedLevelName);

		// the unlocks and the checkpoint outlive the run
		Play.Boot(prefs);
		Assert.True(PlayerSkin.List[PlayerSkin.LARA].Complete);
		Play.Continue();
		Assert.Equal("bridge_1", Application.loadedLevelName);
	}

	[Fact]
	public void AfterTheLastLevelTheSaveGoesAndTheMenuFollows()
	{
		string prefs = TempPrefs();
		Play.Boot(prefs);
		GameSaveData save = new GameSaveData();
		save.Name = "village";
		SaveLoad.Save(save);
		Play.Continue();
		Assert.Equal("village", Application.loadedLevelName);
		Play.Wait(3);

		BeatLevel();
		Play.Wait(8);
		Assert.Equal("Statistics", Application.loadedLevelName);
		Assert.False(SaveLoad.HaveSave);
		Assert.Equal(1, PlayerPrefs.GetInt("CompleteSkinCorsette"));
		Play.Tap(500, 400);
		Play.Frames(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void DeathAsksANameAndSendsTheScore()
	{
		int port = Play.FreePort();
		System.Net.HttpListener server = HiscoreServer.Start(port);
		try
		{
			Play.Boot(null, "http://127.0.0.1:" + port + "/missd.php");
			Play.NewGame();
			Play.Wait(3);
			GameManager.instance.Stats.Scores = 800;
			Player.instance.Hp = 0;
			Play.Wait(4);
			Assert.Equal("MenuGameOver", Application.loadedLevelName);

			Play.Tap(500, 400);
			Play.Frames(2);
			Assert.NotNull(Play.Item("Label", "Scores: 600\nWould you like to"));
			Assert.NotNull(Play.Item("Label", "Enter Name"));
			GUI.TypeText("");
			Play.Frames(2);
			Assert.Null(Play.Item("Button", "ok_button"));
			GUI.TypeText("Lilith");
			Play.Frames(2);
			Play.TapItem("Button", "ok_button");
			Play.Frames(2);
			Assert.Null(Play.Item("Label", "Enter Name"));
			Assert.Equal("Lilith", GameManager.instance.Scores.GetLocal(0).Name);
			Assert.Equal(600, GameManager.instance.Scores.GetLocal(0).Points);
			GameManager.instance.Scores.RetriveScoresFromInternet();
			Play.WaitFor(() => GameManager.instance.Scores.RetriveStatus != HiscoreTable.EConnectionResult.Unknown);
			Assert.Equal("Lilith", GameManager.instance.Scores.GetInet(0).Name);
			Assert.Equal(600, GameManager.instance.Scores.GetInet(0).Points);

			Play.TapItem("Button", "return to menu?");
			Play.Frames(3);
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
		finally
		{
			server.Close();
		}
	}

	[Fact]
	public void LastCheckpointComesBackAfterDeathAndAfterAReboot()
	{
		string prefs = TempPrefs();
		Play.Boot(prefs);
		Play.NewGame();
		Play.Wait(3);
		Player.instance.changeSkin(PlayerSkin.REMBO);
		WaveManager.instance.setCurrentWave(2);
		GameManager.instance.saveGame();
		GameManager.instance.Stats.Scores = 100;
		Player.instance.Hp = 0;
		Play.Wait(4);
		Play.Tap(500, 400);
		Play.Frames(2);

		// cancel skips the name: nothing goes to the table
		Play.TapItem("Button", "cancel_button");
		Play.Frames(2);
		Assert.Equal(0, GameManager.instance.Scores.GetLocal(0).Points);
		Play.TapItem("Button", "load last checkpoint");
		Play.Frames(5);
		Assert.Equal("level_bath", Application.loadedLevelName);
		Assert.Equal(2, WaveManager.instance.curIndexWave);
		Assert.Equal(PlayerSkin.REMBO, Player.instance.SkinID);

		Play.Boot(prefs);
		Play.Continue();
		Assert.Equal("level_bath", Application.loadedLevelName);
		Assert.Equal(2, WaveManager.instance.curIndexWave);
		Assert.Equal(PlayerSkin.REMBO, Player.instance.SkinID);
		Assert.Equal(1, GameManager.instance.Stats.Deaths);
	}

	[Fact]
	public void GameMusicTakesTurnsBossMusicFollowsItsMoviePausingTheMusic()
	{
		Play.Boot();
		Play.NewGame();
		Play.Wait(3);
		AudioSource music = SoundManager.instance.audio;
		string first = music.clip.name;
		Assert.StartsWith("Music/game", first);
		Assert.True(music.isPlaying);

		// a quiet level for four lengths of the track
		WaveManager.instance.enabled = false;
		Object.FindObjectOfType<DrawPFSMap>().enabled = false;
		foreach (Mobile2 creature in new ArrayList(RoundManager.instance.getCreatures()))
			creature.onDead();
		Play.Wait(241);
		Assert.StartsWith("Music/game", music.clip.name);
		Assert.NotEqual(first, music.clip.name);

		RoundManager.instance.playBossCutScene();
		Play.Frames(1);
		Assert.False(music.isPlaying);
		Play.Frames(3);
		Assert.Equal("Music/boss", music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void LevelEffectsSitAtTheirPointsAndGroundCracksFade()
	{
		Play.Boot();
		Play.NewGame();
		Play.Wait(3);
		string screen = Play.Screen();
		Assert.Contains("effect Candle Flame(Clone) at (5.0, 1.0, 10.0)", screen);
		Assert.Contains("effect Bubbles(Clone) at (0.0, 0.0, -10.0)", screen);
		Assert.Contains("effect Leaves(Clone) at (0.0, 5.0, 12.0)", screen);

		// a boss next to the player strikes the ground again and again
		WaveManager.instance.setCurrentWave(999);
		foreach (Mobile2 creature in new ArrayList(RoundManager.instance.getCreatures()))
			creature.onDead();
		Mobile2 boss = (Mobile2)Object.Instantiate(Resources.Load("Prefab/Creatures/knight", typeof(Mobile2)), new Vector3(0.5f, 0, 2f), Quaternion.identity);
		RoundManager.instance.addCreature(boss);
		Player.instance.Hp = 1000000;
		GameObject first = null;
		float alpha = 1;
		for (int i = 0; i < 60 * 60 && ((object)first == null || first); i++)
		{
			Play.Frames(1);
			System.Collections.Generic.List<GameObject> cracks = Cracks();
			if ((object)first == null && cracks.Count > 0)
				first = cracks[0];
			if (first)
			{
				float a = first.GetComponent<MeshRenderer>().material.color.a;
				Assert.True(a <= alpha);
				if (a < 0.5f && alpha >= 0.5f)
					Assert.Contains(" alpha " + a.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), Play.Screen());
				alpha = a;
			}
		}
		Assert.True((object)first != null && !first, "the first crack never went");
		Assert.True(alpha < 0.05f);
		Assert.Equal(5, Cracks().Count);
		Assert.True(Cracks().TrueForAll(c => c.GetComponent<MeshRenderer>().material.color.a == 1));
	}

	[Fact]
	public void PathfindingViewColoursTheCellsAroundTheOrigin()
	{
		Play.Boot();
		Play.NewGame();
		Play.Frames(2);
		// the map's wall and the row and column past it are red
		Assert.Contains("pathfinding view 4225 cells:", Play.Screen());
		Assert.Contains(" 381 rgba(1, 0, 0, 0.5)", Play.Screen());
		Mesh mesh = ((MeshFilter)Object.FindObjectOfType<DrawPFSMap>().GetComponent(typeof(MeshFilter))).mesh;
		Color gray = new Color(0.5f, 0.5f, 0.5f, 0.5f), red = new Color(1, 0, 0, 0.5f);
		Assert.Equal(gray, mesh.colors[(32 * 65 + 32) * 4]);
		Assert.Equal(red, mesh.colors[0]);
	}

	static System.Collections.Generic.List<GameObject> Cracks()
	{
		System.Collections.Generic.List<GameObject> cracks = new System.Collections.Generic.List<GameObject>();
		foreach (MeshRenderer r in Object.FindObjectsOfType(typeof(MeshRenderer)))
			if (r && r.gameObject.name == "Ground Crack(Clone)")
				cracks.Add(r.gameObject);
		return cracks;
	}

	static string TempPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "missd-round-" + System.Guid.NewGuid() + ".json");
	}

	// no waves left and every creature dead: WaveManager ends the level
	static void BeatLevel()
	{
		WaveManager.instance.setCurrentWave(999);
		foreach (Mobile2 creature in new ArrayList(RoundManager.instance.getCreatures()))
			creature.onDead();
		for (int i = 0; i < 600 && !RoundManager.instance.LevelComplete; i++)
			Play.Frames(1);
		Assert.True(RoundManager.instance.LevelComplete, Play.Screen());
	}
}
