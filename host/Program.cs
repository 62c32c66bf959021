// The example that plays the Unity player's part: builds the scenes, runs the frame loop at a fixed step,
// takes typed commands from standard input and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
	public static int Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--scores")
				Scenes.ScoresLink = args[i + 1];
			else if (args[i] == "--prefs")
				PlayerPrefs.path = args[i + 1];
		}
		Engine.SceneLoaded = name => Console.WriteLine("[scene] " + name);
		Scenes.Register();
		Engine.LoadFirstScene(Scenes.First);
		Engine.Step();

		string line;
		while (!Engine.QuitRequested && !s_Quit && (line = Console.ReadLine()) != null)
		{
			int hash = line.IndexOf('#');
			string[] w = (hash >= 0 ? line.Substring(0, hash) : line).Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			Console.WriteLine("> " + string.Join(" ", w));
			bool known;
			try { known = Command(w); }
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { known = false; }
			if (!known)
				Console.WriteLine("? commands: wait SECONDS, frames N, tap X Y, down ID X Y, move ID X Y, up ID, text VALUE, screen, quit");
		}
		return 0;
	}

	static bool s_Quit;

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static bool Command(string[] w)
	{
		switch (w[0])
		{
			case "wait": Frames((int)Math.Round(F(w[1]) / Time.frameStep)); return true;
			case "frames": Frames((int)F(w[1])); return true;
			case "tap": Input.TouchDown(0, F(w[1]), F(w[2])); Engine.Step(); Input.TouchUp(0); Engine.Step(); return true;
			case "down": Input.TouchDown((int)F(w[1]), F(w[2]), F(w[3])); Engine.Step(); return true;
			case "move": Input.TouchMove((int)F(w[1]), F(w[2]), F(w[3])); Engine.Step(); return true;
			case "up": Input.TouchUp((int)F(w[1])); Engine.Step(); return true;
			case "text": GUI.TypeText(w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : ""); Engine.Step(); return true;
			case "screen": Console.Write(Screen()); return true;
			case "quit": s_Quit = true; return true;
		}
		return false;
	}

	// frames at the pace of a phone: one a frame step of real time
	static void Frames(int n)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		for (int i = 0; i < n && !Engine.QuitRequested; i++)
		{
			Engine.Step();
			int ahead = (int)((i + 1) * Time.frameStep * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0)
				System.Threading.Thread.Sleep(ahead);
		}
	}

	// what the last frame showed: IMGUI items, sprite quads, sounds, models in the world
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("== screen: " + Application.loadedLevelName + ", time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + (Time.timeScale == 0 ? " (paused)" : ""));
		foreach (GUI.Item item in GUI.LastFrame)
			sb.AppendLine("  gui " + item);
		foreach (GUIBuilder builder in UnityEngine.Object.FindObjectsOfType(typeof(GUIBuilder)))
		{
			Mesh mesh = builder.GetComponent<MeshFilter>().mesh;
			for (int q = 0; q + 3 < mesh.vertices.Length; q += 4)
			{
				Vector3 a = mesh.vertices[q], c = mesh.vertices[q + 2];
				Vector2 uv = mesh.uv[q];
				sb.AppendFormat(CultureInfo.InvariantCulture, "  sprite {0} atlas ({1:F0}, {2:F0}) at ({3:F0}, {4:F0}, {5:F0}x{6:F0})\n", builder.name,
					uv.x * builder.m_Texture.width, (1 - uv.y) * builder.m_Texture.height,
					Math.Min(a.x, c.x), Math.Min(a.y, c.y), Math.Abs(c.x - a.x), Math.Abs(c.y - a.y));
			}
		}
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
		{
			if (source.isPlaying)
				sb.AppendLine("  sound " + source.clip.name + (source.loop ? " (loop)" : "") + " volume " + source.volume.ToString("0.00", CultureInfo.InvariantCulture));
			foreach (AudioClip clip in source.oneShotsPlaying)
				sb.AppendLine("  sound " + clip.name);
		}
		foreach (GameObject go in Engine.AllObjects())
		{
			if (!go.activeInHierarchy || go.layer == 9)
				continue;
			if (go.GetComponent<Mobile2>() != null || go.GetComponent<Bonus>() != null || go.GetComponent<DieCreature>() != null || go.GetComponent<ArmoryDemonessa>() != null
				|| (go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().enabled && go.transform.parent == null))
				sb.AppendLine("  model " + go.name + " at " + go.transform.position + " facing " + go.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture) + Describe(go));
			else if (go.GetComponent<ParticleEmitter>() != null || go.GetComponent<ParticleRenderer>() != null)
				sb.AppendLine("  effect " + go.name + " at " + go.transform.position);
			else if (go.GetComponent<DrawPFSMap>() != null)
				sb.AppendLine("  pathfinding view" + Cells(go.GetComponent<MeshFilter>().mesh));
		}
		return sb.ToString();
	}

	static string Describe(GameObject go)
	{
		Mobile2 mob = go.GetComponent<Mobile2>();
		ArmoryDemonessa stand = go.GetComponent<ArmoryDemonessa>();
		Renderer shown = go.GetComponent<Renderer>();
		if (mob != null)
			return " hp " + mob.Hp + " " + mob.getState() + Playing(mob.m_model);
		if (stand != null)
			return " wearing " + stand.m_Demonessa.name + " with " + stand.m_Weapon.name + Playing(stand.m_Demonessa);
		if (shown != null && shown.sharedMaterial != null && shown.sharedMaterial.color.a < 1)
			return " alpha " + shown.sharedMaterial.color.a.ToString("0.00", CultureInfo.InvariantCulture);
		return "";
	}

	static string Playing(GameObject model)
	{
		return model != null && model.animation != null && model.animation.ShownClip != null ? " playing " + model.animation.ShownClip : "";
	}

	// the pathfinding view's cells (a quad each) counted by colour
	static string Cells(Mesh mesh)
	{
		SortedDictionary<string, int> count = new SortedDictionary<string, int>();
		for (int q = 0; q < mesh.colors.Length; q += 4)
		{
			Color c = mesh.colors[q];
			string key = string.Format(CultureInfo.InvariantCulture, "rgba({0}, {1}, {2}, {3})", c.r, c.g, c.b, c.a);
			count[key] = count.TryGetValue(key, out int n) ? n + 1 : 1;
		}
		StringBuilder sb = new StringBuilder(" " + mesh.colors.Length / 4 + " cells:");
		foreach (KeyValuePair<string, int> pair in count)
			sb.Append(" " + pair.Value + " " + pair.Key);
		return sb.ToString();
	}
}
