// Main-menu jobs: Play / Continue, Options, Help, Armory, Leaderboard, Quit, and the in-app purchase window.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class MenuTests
{
	private static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "missd-menu-" + Guid.NewGuid() + ".json");
	}

	// a preferences file holding a checkpoint, as WaveManager's save leaves it
	private static string SavedGame()
	{
		PlayerPrefs.path = NewPrefs();
		GameSaveData data = new GameSaveData();
		data.Name = "bridge_2";
		data.Wave = 2;
		data.Hp = 55;
		data.Fury = 30;
		data.Skin = PlayerSkin.LARA;
		data.Weapon = PlayerWeapon.SWORD;
		data.Stats.Scores = 1234;
		data.Stats.Kills = 17;
		SaveLoad.Save(data);
		return PlayerPrefs.path;
	}

	private static void Drag(float x0, float y0, float x1, float y1)
	{
		Input.TouchDown(0, x0, y0);
		Play.Frames(2);
		Input.TouchMove(0, (x0 + x1) / 2, (y0 + y1) / 2);
		Play.Frames(2);
		Input.TouchMove(0, x1, y1);
		Play.Frames(2);
		Input.TouchUp(0);
		Play.Frames(2);
	}

	[Fact]
	public void ContinueRestoresTheCheckpoint()
	{
		Play.Boot(SavedGame());
		Play.Tap(800, 130);
		Play.Frames(2);
		foreach (string text in new[] { "Would you like to", "or start" })
			Assert.NotNull(Play.Item("Label", text));
		Assert.NotNull(Play.Item("Button", "A new game?"));
		Assert.NotNull(Play.Item("Button", "button_close"));

		Play.TapItem("Button", "Continue");
		Play.Wait(1);

		Assert.Equal("bridge_2", Application.loadedLevelName);
		Assert.Equal(55, Player.instance.Hp);
		Assert.Equal(30, Player.instance.furyValue);
		Assert.Equal(PlayerSkin.LARA, Player.instance.SkinID);
		Assert.Equal(PlayerWeapon.SWORD, Player.instance.WeaponID);
		Assert.Equal(2, WaveManager.instance.curIndexWave);
		Assert.Equal(1234, GameManager.instance.Stats.Scores);
		Assert.Equal(17, GameManager.instance.Stats.Kills);
	}

	[Fact]
	public void PlayWindowClosesAndANewGameStartsAtTheFirstLevel()
	{
		Play.Boot(SavedGame());
		Play.Tap(800, 130);
		Play.Frames(2);
		Play.TapItem("Button", "button_close");
		Play.Frames(2);
		Assert.Null(Play.Item("Button", "Continue"));
		Assert.False(GUIManager.instance.IsHaveModal);

		Play.Tap(800, 130);
		Play.Frames(2);
		Play.TapItem("Button", "A new game?");
		Play.Wait(1);

		Assert.Equal("level_bath", Application.loadedLevelName);
		Assert.Equal(100, Player.instance.Hp);
		Assert.Equal(PlayerSkin.TOWEL, Player.instance.SkinID);
		Assert.Equal(0, GameManager.instance.Stats.Scores);
	}

	[Fact]
	public void OptionsSlidersAreKeptInThePreferences()
	{
		string prefs = NewPrefs();
		Play.Boot(prefs);
		Play.Tap(800, 330);
		Play.Frames(2);
		Rect sfx = Play.Item("Slider", "1.00").rect;
		Drag(sfx.x + sfx.width / 2, sfx.y + 20, sfx.x, sfx.y + 20);
		Rect music = GUI.LastFrame.FindLast(i => i.kind == "Slider").rect;
		Drag(music.x + music.width / 2, music.y + 20, music.x + music.width * 0.75f, music.y + 20);

		Assert.Equal(0f, SoundManager.instance.SoundVol);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0.75f, SoundManager.instance.MusicVol, 2);
		Assert.Equal(0.75f, SoundManager.instance.audio.volume, 2);

		Play.TapItem("Button", "button_close");
		Play.Frames(2);
		Assert.Null(Play.Item("Label", "Sfx"));
		Assert.False(GUIManager.instance.IsHaveModal);

		Play.Boot(prefs);
		Assert.Equal(0f, SoundManager.instance.SoundVol);
		Assert.Equal(0.75f, SoundManager.instance.MusicVol, 2);
	}

	[Fact]
	public void HelpShowsItsPictureAndATapGoesBack()
	{
		Play.Boot();
		Play.Tap(800, 450);
		Play.Frames(2);
		Assert.Equal("HelpMenu", Application.loadedLevelName);
		Assert.NotNull(Play.Item("Texture", "helpmenu"));

		Play.Tap(500, 500);
		Play.Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ArmoryPicksItemsTurnsTheModelAndGoesBack()
	{
		Play.Boot();
		Play.Tap(800, 230);
		Play.Frames(3);
		Assert.Equal("MenuArmory", Application.loadedLevelName);
		ArmoryDemonessa model = UnityEngine.Object.FindObjectOfType<ArmoryDemonessa>();
		Assert.Contains("atlas (496, 1695) at (78, 60, 46x36)", Play.Screen());

		Play.Tap(190, 110);
		Play.Frames(1);
		Assert.Equal(PlayerSkin.LARA, model.SkinID);
		Assert.NotNull(Play.Item("Label", "Unlocked"));
		string screen = Play.Screen();
		Assert.Contains("atlas (496, 1695) at (193, 59, 46x36)", screen);
		Assert.DoesNotContain("at (78, 60, 46x36)", screen);

		Play.Tap(370, 250);
		Assert.Equal(PlayerWeapon.WHIP, model.WeaponID);
		Assert.Contains("atlas (496, 1695) at (371, 202, 46x36)", Play.Screen());

		Play.Tap(98, 630);
		Assert.Equal(PlayerSkin.KILL_BILL, model.SkinID);
		Assert.Equal(PlayerWeapon.KATANA, model.WeaponID);
		// the pack's check mark goes when one of its two items is changed
		Assert.Contains("at (98, 580, 46x36)", Play.Screen());
		Play.Tap(370, 250);
		Assert.DoesNotContain("at (98, 580, 46x36)", Play.Screen());

		Quaternion before = model.transform.rotation;
		Drag(900, 400, 700, 400);
		Assert.NotEqual(before.eulerAngles.y, model.transform.rotation.eulerAngles.y);

		Play.Tap(100, 720);
		Play.Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LeaderboardShowsTheLocalAndTheOnlineTables()
	{
		int port = Play.FreePort();
		HttpListener server = HiscoreServer.Start(port);
		try
		{
			string prefs = NewPrefs();
			string url = "http://127.0.0.1:" + port + "/missd.php";
			Play.Boot(prefs, url);
			Assert.Equal(HiscoreTable.EConnectionResult.Success, GameManager.instance.Scores.SubmitScoresToInternet("Lilith", 500));
			GameManager.instance.Scores.PushRecord(new HiscoreTable.Record("Miss D", 300));

			Play.Boot(prefs, url);
			Play.Tap(500, 600);
			Play.Frames(1);
			Assert.Equal("MenuScores", Application.loadedLevelName);
			Play.WaitFor(() => GameManager.instance.Scores.RetriveStatus != HiscoreTable.EConnectionResult.Unknown);
			Play.Frames(1);

			Assert.Equal(HiscoreTable.EConnectionResult.Success, GameManager.instance.Scores.RetriveStatus);
			Assert.True(Play.Item("Label", "1. Miss D 300").rect.x < 512, Play.Screen());
			Assert.True(Play.Item("Label", "1. Lilith 500").rect.x >= 512, Play.Screen());
			Assert.NotNull(Play.Item("Label", "2.  0"));

			Play.Tap(500, 400);
			Play.Frames(2);
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
		finally
		{
			server.Close();
		}
	}

	[Fact]
	public void LeaderboardWithoutServerShowsConnectionError()
	{
		Play.Boot();
		Play.Tap(500, 600);
		Play.WaitFor(() => GameManager.instance.Scores.RetriveStatus != HiscoreTable.EConnectionResult.Unknown);
		Play.Frames(1);
		Assert.NotNull(Play.Item("Label", "Connection error"));
	}

	// a server that answers every request with the same text
	[Fact]
	public void MalformedServerTableIsADataError()
	{
		int port = Play.FreePort();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		new Thread(delegate()
		{
			try
			{
				while (true)
				{
					HttpListenerContext c = server.GetContext();
					byte[] body = Encoding.UTF8.GetBytes("{\"scores\": [oops");
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}
			catch (Exception)
			{
			}
		}) { IsBackground = true }.Start();
		try
		{
			Play.Boot(null, "http://127.0.0.1:" + port + "/missd.php");
			Play.Tap(500, 600);
			Play.WaitFor(() => GameManager.instance.Scores.RetriveStatus != HiscoreTable.EConnectionResult.Unknown);
			Play.Frames(1);
			Assert.NotNull(Play.Item("Label", "Data error"));
			Assert.Equal("", GameManager.instance.Scores.GetInet(0).Name);
		}
		finally
		{
			server.Close();
		}
	}

	[Fact]
	public void HiscoreTableKeepsItsOrderAndPlaces()
	{
		Play.Boot();
		HiscoreTable table = GameManager.instance.Scores;
		Assert.False(table.HasPlace(0));
		Assert.True(table.HasPlace(1));

		Assert.Equal(0, table.PushRecord(new HiscoreTable.Record("a", 100)));
		Assert.Equal(0, table.PushRecord(new HiscoreTable.Record("b", 200)));
		Assert.Equal(0, table.PushRecord(new HiscoreTable.Record("c", 200)));
		Assert.Equal(new[] { "c", "b", "a" }, new[] { table.GetLocal(0).Name, table.GetLocal(1).Name, table.GetLocal(2).Name });

		for (int i = 0; i < HiscoreTable.Size; i++)
			table.PushRecord(new HiscoreTable.Record("x", 50));
		Assert.False(table.HasPlace(49));
		Assert.True(table.HasPlace(50));
		Assert.Equal(-1, table.PushRecord(new HiscoreTable.Record("y", 49)));
	}

	[Fact]
	public void QuitEndsTheRun()
	{
		Play.Boot();
		Play.Tap(800, 560);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void UnpaidPurchaseFailsAndClosesItsWindow()
	{
		Play.Boot();
		int failed = 0;
		Action onFailed = delegate { failed++; };
		GUIWindow.Processing.OnFailed += onFailed;
		try
		{
			GUIWindow.Processing.Instantiate("com.zenrilor.aaghd.killbill");
			Play.Frames(1);
			Assert.NotNull(Play.Item("Window", "window_processing"));
			Assert.True(GUIManager.instance.IsHaveModal);

			Play.Frames(5);
			Assert.Equal(1, failed);
			Assert.Null(UnityEngine.Object.FindObjectOfType<GUIWindow.Processing>());
			Assert.Null(Play.Item("Window", "window_processing"));
			Assert.False(GUIManager.instance.IsHaveModal);
		}
		finally
		{
			GUIWindow.Processing.OnFailed -= onFailed;
		}
	}

	[Fact]
	public void PaidPurchaseReportsSuccess()
	{
		Play.Boot();
		string bought = null;
		Action<string> onSuccess = delegate(string id) { bought = id; };
		GUIWindow.Processing.OnSuccess += onSuccess;
		try
		{
			IABAndroid.testPayNextPurchase();
			GUIWindow.Processing.Instantiate("com.zenrilor.aaghd.darth");
			Play.Frames(6);
			Assert.Equal("com.zenrilor.aaghd.darth", bought);
			Assert.False(GUIManager.instance.IsHaveModal);
		}
		finally
		{
			GUIWindow.Processing.OnSuccess -= onSuccess;
		}
	}
}
