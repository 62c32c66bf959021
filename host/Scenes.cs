// The host's part of the Unity player: the scenes and prefabs that the game loads by name, each holding
// just the objects, components, child nodes, tags and field values that the code looks up. Art is blank.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes
{
	public const string First = "StartGame";
	public static string ScoresLink = "http://127.0.0.1:8080/missd.php";

	static readonly string[] Levels = { "level_bath", "bridge_1", "bridge_2", "bridge_3", "Tree", "village" };
	static readonly string[] PlayerClips = {
		"idle", "walk", "walk_fast", "run", "attack0", "attack0_end", "attack0_1", "attack0_1_end", "attack0_1_2", "attack0_1_2_end",
		"attack3", "attack3_end", "attack3_4", "attack3_4_end", "attack3_4_5", "attack3_4_5_end", "attack_fury",
		"attack6", "attack6_end", "attack6_7", "attack6_7_end", "attack6_7_8", "attack6_7_8_end",
		"attack9", "attack9_end", "attack9_10", "attack9_10_end", "attack9_10_11", "attack9_10_11_end",
		"on_hit", "on_hit2", "on_hit3", "death", "finish", "finish2", "armory" };
	static readonly string[] Effects = {
		"On hit", "On hit2", "On hit3", "On Hit Stripes", "On hit girl", "Foot Kick 01", "Foot Kick 02", "Shoot", "Smoke Rifle",
		"Magus Staff Efect", "Magus Cast Effect", "Lightning Cast Effect", "Super Hit Flame", "Destroy", "Destroy Soul", "bullet" };
	// the effects that the game parents and switches itself, and the bullet that BulletList destroys; the others are one-shots
	static readonly string[] LastingEffects = { "Magus Staff Efect", "Magus Cast Effect", "Lightning Cast Effect", "Super Hit Flame", "bullet" };

	public static void Register()
	{
		Engine.SetExecutionOrder(typeof(GUIBuilder), -100);

		Engine.RegisterScene(First, BuildFirst);
		Engine.RegisterScene("MainMenu", () => SpriteScreen("MainMenu", typeof(MainMenu)));
		Engine.RegisterScene("MenuArmory", () => { GuiCamera(); BuildArmory(); });
		Engine.RegisterScene("HelpMenu", () => Node("HelpMenu", null, typeof(MenuHelp)));
		Engine.RegisterScene("MenuScores", () => Node("MenuScores", null, typeof(MenuScores)));
		Engine.RegisterScene("Statistics", () => Node("Statistics", null, typeof(MenuStatistics)));
		Engine.RegisterScene("MenuGameOver", () =>
		{
			MenuGameOver over = Node("MenuGameOver", null, typeof(MenuGameOver)).GetComponent<MenuGameOver>();
			over.m_Texture = Texture("gameover", 1024, 768);
			over.m_Tile = Texture("gameover_tile", 64, 64);
		});
		foreach (string level in Levels)
		{
			string name = level;
			Engine.RegisterScene(name, () => BuildLevel(name));
		}
		Engine.RegisterScene("BasicScene", BuildBasicScene);

		Engine.RegisterResource("Loading/Loading", () =>
		{
			GameObject go = Node("Loading", null, typeof(DontDestroyThisOnLoad), typeof(MenuLoading));
			go.GetComponent<MenuLoading>().m_Texture = Texture("loading", 1024, 768);
			go.GetComponent<MenuLoading>().m_Black = Texture("black", 4, 4);
			return go;
		});
		Engine.RegisterResource("Materials/Menu/helpmenu", () => Texture("helpmenu", 1024, 768));
		Engine.RegisterResource("Prefab/Armory", () => BuildArmory());
		foreach (string music in new[] { "Music/menu", "Music/game1", "Music/game2", "Music/boss" })
		{
			string path = music;
			Engine.RegisterResource(path, () => new AudioClip(path, 60));
		}
		foreach (int id in PlayerSkin.List.Keys)
		{
			string skin = PlayerSkin.List[id].Name;
			Engine.RegisterResource("Prefab/Demon/Skins/" + skin, () => DemonModel(skin));
		}
		foreach (int id in PlayerWeapon.List.Keys)
		{
			string weapon = PlayerWeapon.List[id].Name;
			Engine.RegisterResource("Prefab/Demon/Weapons/" + weapon, () => WeaponModel(weapon));
		}
		foreach (string effect in Effects)
		{
			string name = effect;
			Engine.RegisterResource("Prefab/Effects/" + name, () =>
			{
				GameObject go = Node(name, null, typeof(ParticleEmitter));
				if (Array.IndexOf(LastingEffects, name) < 0)
					go.AddComponent<OneShotEffect>();
				return go;
			});
		}
		Engine.RegisterResource("Prefab/Trails/Trail_1", () => Node("Trail_1", null));
		Engine.RegisterResource("Prefab/Effects/MageCastEffectOnTarget", () =>
		{
			GameObject go = Animated("MageCastEffectOnTarget", null, 2.0f, "mage_attack_strike", "mage_attack_prepare");
			Node("Magus Cast Effect 01", go.transform);
			return go;
		});
		RegisterCreature("peasant_axe", EnemyType.Peasant, WeaponType.Axe, false, "peasant male", 1.0f, "attack0", "attack1", "attack2");
		RegisterCreature("peasant_female", EnemyType.Female, WeaponType.Pitchfork, false, "peasant female", 1.0f, "fem_attack0", "fem_attack1");
		RegisterCreature("peasant_gun", EnemyType.Gun, WeaponType.Gun, false, "peasant male gun", 1.0f, "gun_attack0", "gun_attack1");
		RegisterCreature("warrior_sword", EnemyType.Warrior, WeaponType.Sword, false, "Knight Small", 1.0f, "attack0", "attack1", "attack2");
		RegisterCreature("warrior_sword_big", EnemyType.Warrior, WeaponType.Sword, false, "Knight Big", 1.0f, "attack0", "attack1", "attack2");
		RegisterCreature("mage", EnemyType.Mage, WeaponType.Staff, false, "mage", 4.0f, "mage_attack");
		RegisterCreature("knight", EnemyType.Warrior, WeaponType.Sword, true, "Knight Big", 3.0f, "knight_attack");
		RegisterCreature("blacksmith", EnemyType.Warrior, WeaponType.Mace, true, "blacksmith", 3.0f, "bl_attack");
		RegisterCreature("butcher", EnemyType.Peasant, WeaponType.Axe, true, "butcher", 3.0f, "but_attack");
		RegisterCreature("executioner", EnemyType.Warrior, WeaponType.Axe, true, "executioner", 3.0f, "exe_attack0", "exe_attack1");
	}

	// ---- helpers ----

	static GameObject Node(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static Texture2D Texture(string name, int width, int height)
	{
		Texture2D t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	static GameObject Animated(string name, Transform parent, float length, params string[] clips)
	{
		GameObject go = Node(name, parent, typeof(Animation));
		// the long clips hold their events: the fury's blow lands at frame 62, its effect lasts to frame 67
		foreach (string clip in clips)
			go.animation.AddClip(new AnimationClip(clip, clip == "attack_fury" ? 70 * Utils.AnimTimeFrame : clip.StartsWith("death") || clip.StartsWith("finish") ? 2.0f : length), clip);
		return go;
	}

	static void Renders(GameObject go, Type renderer)
	{
		go.AddComponent(renderer);
		go.renderer.sharedMaterial = new Material();
		go.renderer.sharedMaterial.SetFloat("_Outline", 0.003f);
	}

	static AudioClip Clip(string name) { return new AudioClip(name, 0.5f); }

	static GameObject GuiCamera()
	{
		return Node("GUICamera", null, typeof(Camera), typeof(GUICamera));
	}

	static GameObject SpriteRoot(string name, Transform parent)
	{
		GameObject go = Node(name, parent, typeof(MeshFilter), typeof(MeshRenderer), typeof(GUIBuilder));
		go.GetComponent<GUIBuilder>().m_Texture = Texture(name + " atlas", 2048, 2048);
		go.layer = 9;
		return go;
	}

	static void SpriteScreen(string name, Type screen)
	{
		GuiCamera();
		SpriteRoot(name, null).AddComponent(screen);
	}

	static GUIStyle Style(string name, int width, int height)
	{
		GUIStyle s = new GUIStyle();
		s.name = name;
		s.normal.background = Texture(name, width, height);
		return s;
	}

	// ---- the first scene: the managers kept for the whole run, and the start screen ----

	static void BuildFirst()
	{
		GameObject managers = Node("Managers", null, typeof(DontDestroyThisOnLoad));
		GameManager game = Node("GameManager", managers.transform, typeof(GameManager)).GetComponent<GameManager>();
		game.m_MenuMusic = "Music/menu";
		game.m_GameMusic = new[] { "Music/game1", "Music/game2" };
		game.m_BossMusic = "Music/boss";
		game.m_ScoresLink = ScoresLink;
		Node("SoundManager", managers.transform, typeof(AudioSource), typeof(SoundManager));
		GameObject gui = Node("GUIManager", managers.transform, typeof(AudioSource), typeof(GUIManager));
		gui.audio.clip = Clip("click");
		GUISkin skin = new GUISkin();
		skin.customStyles = new[] {
			Style("window_back", 800, 600), Style("window_processing", 400, 400), Style("thumb_processing", 64, 64),
			Style("TrajanPro-Bold 60", 1, 1), Style("edit_name_label", 1, 1), Style("armory_item_info_font", 1, 1),
			Style("cancel_button", 158, 100), Style("ok_button", 158, 100), Style("button_close", 80, 80), Style("sound_slider_thumb", 40, 60) };
		gui.GetComponent<GUIManager>().m_Skin = skin;

		GuiCamera();
		StartGame start = Node("StartGame", null, typeof(StartGame)).GetComponent<StartGame>();
		start.m_listLoading = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			start.m_listLoading[i] = SpriteRoot("Loading " + i, null);
			start.m_listLoading[i].AddComponent<LoadingScreen>();
			start.m_listLoading[i].SetActive(false);
		}
	}

	// ---- the armory: the menu's scene and the prefab that the pause menu opens ----

	static GameObject BuildArmory()
	{
		GameObject root = Node("Armory", null);
		// the stand first: its Start finds the model's renderer, which GUIArmory's Start changes the skin of
		GameObject stand = Node("Demonessa", root.transform, typeof(ArmoryDemonessa));
		ArmoryDemonessa demonessa = stand.GetComponent<ArmoryDemonessa>();
		demonessa.m_Demonessa = DemonModel(PlayerSkin.List[PlayerSkin.TOWEL].Name);
		demonessa.m_Demonessa.GetComponent<Animator>().enabled = false;
		demonessa.m_Demonessa.transform.parent = stand.transform;
		demonessa.m_Weapon = WeaponModel(PlayerWeapon.List[PlayerWeapon.BRUSH].Name);
		demonessa.m_Weapon.transform.parent = stand.transform;
		GUIArmory armory = SpriteRoot("ArmoryGUI", root.transform).AddComponent<GUIArmory>();
		armory.m_Demonessa = demonessa;
		return root;
	}

	// a skin of the demon girl: her animations, the nodes the code finds, the mesh tagged demon_model
	static GameObject DemonModel(string name)
	{
		GameObject model = Animated(name, null, 1.0f, PlayerClips);
		model.AddComponent<Animator>();
		foreach (string node in new[] { "Position Dummy", "Finish Hit Point 01", "Finish Hit Point 02", "Dummy Shadow L", "Dummy Shadow R", "CameraPoint001", "Shadow" })
			Node(node, model.transform);
		Utils.FindNode(model.transform, "Finish Hit Point 01").localPosition = new Vector3(0, 0, 1.2f);
		GameObject mesh = Node("body", model.transform);
		mesh.tag = "demon_model";
		Renders(mesh, typeof(SkinnedMeshRenderer));
		return model;
	}

	static GameObject WeaponModel(string name)
	{
		GameObject weapon = Animated(name, null, 1.0f, PlayerClips);
		weapon.AddComponent<SoundSystem>().m_weaponSwing = new[] { Clip("swing") };
		weapon.GetComponent<SoundSystem>().m_weaponHitOnNonMetal = new[] { Clip("hit") };
		weapon.GetComponent<SoundSystem>().m_weaponHitOnMetal = new[] { Clip("hit metal") };
		Renders(Node("mesh", weapon.transform), typeof(MeshRenderer));
		return weapon;
	}

	// ---- BasicScene: the player, the cameras and the game's GUI ----

	static void BuildBasicScene()
	{
		GameObject root = Node("BasicScene", null);
		root.tag = "BasicScene";

		GameObject cameraObject = Node("Main Camera", root.transform, typeof(Camera), typeof(CameraControl));
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Animation>();
		foreach (string clip in new[] { "PREPARE_VIEW", "FURY", "FINISH" })
			cameraObject.animation.AddClip(new AnimationClip(clip, 2.0f), clip);

		GameObject playerObject = Node("Player", root.transform, typeof(CharacterController), typeof(AudioSource), typeof(SoundSystem));
		playerObject.tag = "Player";
		playerObject.layer = 8;
		Player player = playerObject.AddComponent<Player>();
		player.m_Speed = 3;
		player.m_speedWalkFast = 5;
		player.m_speedRun = 8;
		player.m_damage = 20;
		player.m_AttackDistance = 2.5f;
		player.m_curWeaponType = WeaponType.DemonSword;
		player.m_gameCamera = cameraObject.transform;
		player.m_Controller = playerObject.GetComponent<CharacterController>();
		player.m_soundSystem = playerObject.GetComponent<SoundSystem>();
		player.m_soundSystem.m_AudioSource = playerObject.audio;
		player.m_soundSystem.m_onhitVoice = new[] { Clip("demon hit voice") };
		player.m_soundSystem.m_deathVoice = new[] { Clip("demon death voice") };
		player.m_soundSystem.m_bonus = Clip("bonus");
		player.m_soundSystem.m_fury = Clip("fury");
		player.m_soundSystem.m_electro = Clip("electro");
		player.m_model = DemonModel("Demon Girl");
		player.m_model.transform.parent = playerObject.transform;
		player.m_modelWeapon = WeaponModel("Demon Weapon");
		player.m_modelWeapon.transform.parent = playerObject.transform;
		player.m_modelEffect = Animated("Demon Effects", playerObject.transform, 1.0f, PlayerClips);
		foreach (string node in new[] { "AttackPoint01", "AttackPoint02", "Trail Effect Simple 01", "Trail Effect Heavy 01", "Super Hit Flame Point 01", "Super Hit Effect" })
		{
			GameObject n = Node(node, player.m_modelEffect.transform);
			if (!node.StartsWith("Attack") && !node.StartsWith("Super Hit Flame"))
				Renders(n, typeof(MeshRenderer));
		}
		Utils.FindNode(player.m_modelEffect.transform, "AttackPoint01").localPosition = new Vector3(0, 1, 1.0f);
		Utils.FindNode(player.m_modelEffect.transform, "AttackPoint02").localPosition = new Vector3(0, 1, 1.8f);

		GameObject guiCamera = GuiCamera();
		guiCamera.transform.parent = root.transform;
		FadeScene fade = Node("FadeScene", guiCamera.transform, typeof(FadeScene)).GetComponent<FadeScene>();
		fade.m_Texture = Texture("black", 4, 4);

		GameObject gameGui = SpriteRoot("GUI", root.transform);
		GUIGame game = Node("GUIGame", gameGui.transform, typeof(GUIGame)).GetComponent<GUIGame>();
		game.m_gameCamera = cameraObject.transform;
		game.m_fadeScene = fade;
		game.m_CinemaPlane = Node("CinemaPlane", root.transform);
		Node("GUIIndicators", SpriteRoot("Indicators", root.transform).transform, typeof(GUIIndicators));

		Node("DamageSystem", root.transform, typeof(DamageSystem));
		Node("MessageSystem", root.transform, typeof(MessageSystem));
	}

	// ---- a level: the map for pathfinding, the round, the waves and the level's effects ----

	static void BuildLevel(string name)
	{
		GameObject router = Node("Router", null);
		router.SetActive(false);
		router.AddComponent<Router>().m_PFSTable = new TextAsset(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "pfs_map.bytes")));
		Node("DrawPFSMap", router.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(DrawPFSMap));
		router.SetActive(true);

		GameObject level = Node(name, null);
		GameObject mesh = Node("Level Mesh", level.transform);
		Node("Candle Flame Point 01", mesh.transform).transform.localPosition = new Vector3(-5, 1, 10);
		Node("Candle Flame Point 02", mesh.transform).transform.localPosition = new Vector3(5, 1, 10);
		Node("Bubble Point 01", mesh.transform).transform.localPosition = new Vector3(0, 0, -10);
		Node("Leavs Point 01", mesh.transform).transform.localPosition = new Vector3(0, 5, 12);

		GameObject round = Node("RoundManager", null, typeof(RoundManager), typeof(MovieManager));
		RoundManager manager = round.GetComponent<RoundManager>();
		manager.m_positions = Node("Positions", level.transform).transform;
		Node("StartPosition", manager.m_positions).transform.localPosition = new Vector3(0.5f, 0, 0.5f);
		Node("StartBoss", manager.m_positions).transform.localPosition = new Vector3(0.5f, 0, 10.5f);
		Node("KillBoss_Boss", manager.m_positions).transform.localPosition = new Vector3(0.5f, 0, 2.5f);
		Node("KillBoss_Player", manager.m_positions).transform.localPosition = new Vector3(0.5f, 0, 0.5f);
		manager.m_gameLevel = level;
		manager.m_levelMesh = mesh;
		MovieManager movies = round.GetComponent<MovieManager>();
		movies.m_Begin = name + "_begin.mp4";
		movies.m_Boss = name + "_boss.mp4";
		movies.m_End = name + "_end.mp4";

		WaveManager waves = Node("WaveManager", null, typeof(WaveManager)).GetComponent<WaveManager>();
		waves.m_spawnPoints = new Transform[4];
		Vector3[] spawns = { new Vector3(-12, 0, 12), new Vector3(12, 0, 12), new Vector3(-12, 0, -12), new Vector3(12, 0, -12) };
		for (int i = 0; i < 4; i++)
		{
			waves.m_spawnPoints[i] = Node("SpawnPoint " + i, level.transform).transform;
			waves.m_spawnPoints[i].localPosition = spawns[i];
		}

		LevelEffects effects = Node("LevelEffects", null, typeof(LevelEffects)).GetComponent<LevelEffects>();
		effects.candle = Template(() => { GameObject c = Node("Candle Flame", null); Renders(c, typeof(ParticleRenderer)); return c; });
		effects.bubble = Template(() => Node("Bubbles", null, typeof(ParticleEmitter)));
		effects.leavs = Template(() => Node("Leaves", null, typeof(ParticleEmitter)));
	}

	// a prefab that a scene refers to: an inactive template, as the resources are
	static GameObject Template(Func<GameObject> make)
	{
		string path = "Scene templates/" + Guid.NewGuid();
		Engine.RegisterResource(path, () => make());
		return (GameObject)Resources.Load(path);
	}

	// ---- the creatures WaveManager loads ----

	static void RegisterCreature(string name, EnemyType type, WeaponType weapon, bool boss, string body, float attackLength, params string[] attacks)
	{
		Engine.RegisterResource("Prefab/Creatures/" + name, () =>
		{
			GameObject root = Node(name, null, typeof(CharacterController), typeof(AudioSource), typeof(SoundSystem), typeof(Creature), typeof(DieManager));
			root.layer = 12;
			root.GetComponent<CharacterController>().radius = boss ? 0.8f : 0.5f;
			SoundSystem sound = root.GetComponent<SoundSystem>();
			sound.m_AudioSource = root.audio;
			sound.m_weaponSwing = new[] { Clip(name + " swing") };
			sound.m_deathVoice = new[] { Clip(name + " death") };
			sound.m_onhitVoice = new[] { Clip(name + " hit voice") };
			sound.m_weaponSharpHitOnNonMetal = new[] { Clip("sharp hit") };
			sound.m_hitOnGround = Clip("ground blow");

			Creature creature = root.GetComponent<Creature>();
			creature.m_enemyType = type;
			creature.m_curWeaponType = weapon;
			creature.m_isBoss = boss;
			creature.m_soundSystem = sound;
			creature.m_hp = boss ? 300 : 40;
			creature.m_damage = boss ? 15 : 5;
			creature.m_AttackDistance = type == EnemyType.Gun || type == EnemyType.Mage ? 8 : 1.5f;
			if (boss)
			{
				creature.m_startGroundEffect = 20;
				creature.m_groundEffectPrefab = Template(() => { GameObject g = Node("Ground Crack", null); Renders(g, typeof(MeshRenderer)); return g; });
			}
			creature.m_prefabCreature = Template(() => CreatureModel(name, weapon, body, attackLength, attacks));

			GameObject dead = Node(name + " dead", null, typeof(Rigidbody), typeof(AudioSource), typeof(SoundSystem), typeof(DieCreature));
			dead.GetComponent<Rigidbody>().mass = 50;	// a body's weight: DieManager's blow of 200 throws it a few metres
			dead.GetComponent<SoundSystem>().m_AudioSource = dead.audio;
			dead.GetComponent<SoundSystem>().m_deathVoice = new[] { Clip(name + " death") };
			Renders(Node(body, dead.transform), typeof(SkinnedMeshRenderer));
			root.GetComponent<DieManager>().deadReplacement = dead;
			return root;
		});
	}

	static GameObject CreatureModel(string name, WeaponType weapon, string body, float attackLength, string[] attacks)
	{
		List<string> clips = new List<string> { "idle", "walk", "hit", "death", "th_idle", "th_walk", "th_hit", "Ready" };
		foreach (string attack in attacks)
		{
			clips.Add(attack);
			clips.Add("th_" + attack);
		}
		GameObject model = Animated(name + " model", null, attackLength, clips.ToArray());
		Animator animator = model.AddComponent<Animator>();
		animator.m_DefDescr.AttackNames = attacks;
		animator.m_DefDescr.AttackSpeeds = new float[attacks.Length];
		for (int i = 0; i < attacks.Length; i++)
			animator.m_DefDescr.AttackSpeeds[i] = 1;
		foreach (string node in new[] { "Position Dummy001", "Peasant_warrior Spine", "CameraPoint001", "Dummy Shadow L", "Dummy Shadow R" })
			Node(node, model.transform);
		Utils.FindNode(model.transform, "CameraPoint001").localPosition = new Vector3(0, 3, 4);
		Renders(Node(body, model.transform), typeof(SkinnedMeshRenderer));
		foreach (string item in new[] { "Axe", "Mace", "Alebarda", "Sword", "Gun", "Staff", "Pitchfork" })
			Renders(Node(item, model.transform), typeof(MeshRenderer));
		GameObject point = Node("AttackPoint01", model.transform);
		point.transform.localPosition = new Vector3(0, 1.2f, weapon == WeaponType.Gun ? 0.6f : 1.0f);
		if (weapon == WeaponType.Staff)
		{
			Renders(Node("Magus Cast", model.transform), typeof(MeshRenderer));
			Node("Magus Staff Effect01", model.transform);
			Node("Magus Cast Effect 01", model.transform);
		}
		return model;
	}
}

// a one-shot particle effect: its particles are gone after a second, and then it removes itself
class OneShotEffect : MonoBehaviour
{
	void Start() { Invoke("Remove", 1f); }

	void Remove() { Destroy(gameObject); }
}
