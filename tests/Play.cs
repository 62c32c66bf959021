// Test helper: the game run as the host runs it (its scenes, the engine stand-in's frame loop), with fresh preferences.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	// boots from the first scene to the main menu; the preferences file may hold an earlier run's saves
	public static void Boot(string prefs = null, string scores = "http://127.0.0.1:9/missd.php")
	{
		Engine.Reset();
		PlayerPrefs.path = prefs ?? Path.Combine(Path.GetTempPath(), "missd-test-" + Guid.NewGuid() + ".json");
		UnityEngine.Random.InitState(7);
		Scenes.ScoresLink = scores;
		Scenes.Register();
		Engine.LoadFirstScene(Scenes.First);
		Frames(3);
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Step();
	}

	public static void Wait(float seconds) { Engine.Run(seconds); }

	// frames, with real time between them for an answer over HTTP, until done
	public static void WaitFor(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++)
		{
			System.Threading.Thread.Sleep(10);
			Frames(1);
		}
	}

	public static void Tap(float x, float y)
	{
		Input.TouchDown(0, x, y);
		Engine.Step();
		Input.TouchUp(0);
		Engine.Step();
	}

	// a loopback port nothing listens on, for a score server of the test's own
	public static int FreePort()
	{
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static string Screen() { return Host.Screen(); }

	public static GUI.Item Item(string kind, string text)
	{
		return GUI.LastFrame.Find(i => i.kind == kind && i.text == text);
	}

	public static void TapItem(string kind, string text)
	{
		GUI.Item item = Item(kind, text);
		Assert.True(item != null, kind + " \"" + text + "\" not on screen:\n" + Screen());
		Tap(item.rect.x + item.rect.width / 2, item.rect.y + item.rect.height / 2);
	}

	// Play on the main menu; with no save it starts a new game at level_bath
	public static void NewGame()
	{
		Tap(800, 130);
		Frames(5);
		Assert.Equal("level_bath", Application.loadedLevelName);
	}

	// Play on the main menu with a save, then Continue in the Play window
	public static void Continue()
	{
		Tap(800, 130);
		Frames(1);
		TapItem("Button", "Continue");
		Frames(5);
	}
}
