// In-level jobs: the stick, the attack buttons and combos, fury, waves and the boss, the enemies.
using System.Collections;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// a new game, with the first creatures on the way
	private static void StartLevel()
	{
		Play.Boot();
		Play.NewGame();
		Play.Wait(0.5f);
	}

	private static Creature FirstCreature()
	{
		ArrayList list = RoundManager.instance.getCreatures();
		Assert.True(list.Count > 0, Play.Screen());
		return (Creature)list[0];
	}

	// holds the others away and puts one creature next to the player
	private static Creature PlaceCreature()
	{
		Creature near = FirstCreature();
		foreach (Creature c in RoundManager.instance.getCreatures())
			if (c != near)
				c.onDead();
		Play.Frames(2);
		Vector3 pos = Player.instance.Position + new Vector3(0f, 0f, 1f);
		near.transform.position = pos;
		near.m_model.transform.position = pos;
		return near;
	}

	private static Vector3 Stick(float dy, float seconds)
	{
		Input.TouchMove(0, 133, 592 - dy);
		Play.Wait(seconds);
		return Player.instance.Position;
	}

	[Fact]
	public void StickWalksWalksFastAndRunsThenStops()
	{
		StartLevel();
		Vector3 start = Player.instance.Position;
		Input.TouchDown(0, 133, 592);
		Play.Frames(1);

		Vector3 walk = Stick(30, 0.5f);
		Assert.Equal(MobileState.MOVE, Player.instance.getState());
		Assert.Contains("sprite GUI atlas (0, 0) at", Play.Screen());
		Vector3 fast = Stick(60, 0.5f);
		Assert.Equal(MobileState.MOVE_FAST, Player.instance.getState());
		Vector3 run = Stick(90, 0.5f);
		Assert.Equal(MobileState.RUN, Player.instance.getState());
		// up the screen is the camera's forward, and each step of the stick is faster
		Vector3 fwd = GUIGame.instance.m_gameCamera.forward;
		Assert.True(Vector3.Dot(run - start, new Vector3(fwd.x, 0, fwd.z)) > 0, start + " -> " + run);
		Assert.True((run - fast).magnitude > (fast - walk).magnitude && (fast - walk).magnitude > (walk - start).magnitude);

		Input.TouchUp(0);
		Play.Frames(2);
		Vector3 stop = Player.instance.Position;
		Play.Wait(0.5f);
		Assert.Equal(stop, Player.instance.Position);
		Assert.DoesNotContain("sprite GUI atlas (0, 0) at", Play.Screen());
	}

	[Fact]
	public void AttackButtonsChainACombo()
	{
		StartLevel();
		Creature enemy = PlaceCreature();
		enemy.Hp = 1000;
		int hp = enemy.Hp;

		for (int i = 0; i < 3; i++)
		{
			Play.Tap(840, 620);
			Play.Wait(0.2f);
		}
		Assert.True(ComboSystem.getInstance().comboActive);
		Assert.Equal(2, ComboSystem.getInstance().IndexHitMax);
		Play.Wait(2f);

		Assert.False(ComboSystem.getInstance().comboActive);
		Assert.True(enemy.Hp < hp, "hp " + enemy.Hp);
		Assert.True(GameManager.instance.Stats.Hits >= 2, "hits " + GameManager.instance.Stats.Hits);
		Assert.Equal(1, GameManager.instance.Stats.Combos);
	}

	[Fact]
	public void FuryButtonKillsTheCommonEnemies()
	{
		StartLevel();
		Assert.DoesNotContain("(163, 372) at (876, 268", Play.Screen());
		Player.instance.furyValue = 60;
		Player.instance.furyValue += 60;
		Assert.Equal(100, Player.instance.furyValue);
		Play.Frames(1);
		Assert.Contains("sprite GUI atlas (163, 372) at (876, 268, 113x139)", Play.Screen());
		ArrayList list = RoundManager.instance.getCreatures();
		Assert.True(list.Count > 0);

		Play.Tap(930, 330);
		// the blow lands at frame 62 of the fury; the cinema mode, the GUI hidden, lasts past it
		Play.Wait(2f);
		Assert.NotEmpty(list);
		Assert.Matches("model Player .* playing attack_fury", Play.Screen());
		Play.Wait(0.1f);
		Assert.Empty(list);
		Assert.DoesNotContain("sprite GUI atlas (520, 0)", Play.Screen());
		Play.Wait(1f);
		Assert.Contains("sprite GUI atlas (520, 0)", Play.Screen());

		Assert.Equal(0, Player.instance.furyValue);
		Assert.Equal(1, GameManager.instance.Stats.FuryAttacks);
		Assert.DoesNotContain("(163, 372) at (876, 268", Play.Screen());
	}

	[Fact]
	public void NextWaveShowsItsMessageAndSavesACheckpoint()
	{
		StartLevel();
		for (int i = 0; i < 3000 && !PlayerPrefs.HasKey("Wave"); i++)
		{
			foreach (Creature c in RoundManager.instance.getCreatures().ToArray())
				c.Hp = 0;
			Play.Frames(1);
		}
		Assert.Equal(1, PlayerPrefs.GetInt("Wave"));
		Assert.True(PlayerPrefs.HasKey("SaveVersion"));
		Assert.Equal(1, WaveManager.instance.curIndexWave);
		Assert.NotNull(Play.Item("Label", "New Wave Incoming"));
	}

	[Fact]
	public void BossComesWithItsSceneMusicAndLifeBar()
	{
		StartLevel();
		WaveManager.instance.setCurrentWave(7);
		Creature boss = null;
		for (int i = 0; i < 3000 && boss == null; i++)
		{
			foreach (Creature c in RoundManager.instance.getCreatures().ToArray())
				if (c.m_isBoss)
					boss = c;
				else
					c.Hp = 0;
			Play.Frames(1);
		}
		Assert.NotNull(boss);
		Assert.Null(RoundManager.instance.MovieManager.m_Boss);
		Assert.Equal(7, PlayerPrefs.GetInt("Wave"));
		// the boss's own slow motion scene, then the fight with its life bar
		Play.Wait(7f);
		string screen = Play.Screen();
		Assert.Contains("sound Music/boss (loop)", screen);
		Assert.Contains("sprite Indicators atlas (11, 153) at (390, 81", screen);

		// a blow at the end of its life is the finishing move
		boss.Hp = 1;
		Vector3 pos = Player.instance.Position + new Vector3(0f, 0f, 1f);
		boss.transform.position = pos;
		boss.m_model.transform.position = pos;
		for (int i = 0; i < 100 && GameManager.instance.Stats.Fatality == 0; i++)
			if (Player.instance.getState() == MobileState.HIT)
				Play.Frames(1);
			else
				Play.Tap(840, 620);
		Assert.Equal(1, GameManager.instance.Stats.Fatality);
		Play.Wait(3f);
		Assert.True(boss.FinishHit && boss.getState() == MobileState.DEATH);
		Assert.DoesNotContain("sprite Indicators atlas (11, 153)", Play.Screen());
	}

	[Fact]
	public void EnemiesComeHurtThePlayerAndDie()
	{
		StartLevel();
		Creature first = FirstCreature();
		float dist = (first.Position - Player.instance.Position).magnitude;
		Play.Wait(10f);
		Assert.True(Player.instance.Hp < 100, Play.Screen());
		Assert.True((first.Position - Player.instance.Position).magnitude < dist);
		first.Hp = 0;
		Play.Frames(3);
		Assert.DoesNotContain(first, RoundManager.instance.getCreatures().ToArray());
		// the dead body falls near by, where its bonus may drop
		Play.Wait(1f);
		Object[] bodies = Object.FindObjectsOfType(typeof(DieCreature));
		Assert.NotEmpty(bodies);
		Vector3 body = ((DieCreature)bodies[0]).transform.position;
		Assert.True(body.y == 0f && (body - Player.instance.Position).magnitude < 20f, body.ToString());
		// one with no dead replacement is counted dead all the same
		Creature second = FirstCreature();
		second.GetComponent<DieManager>().deadReplacement = null;
		second.Hp = 0;
		Play.Frames(3);
		Assert.DoesNotContain(second, RoundManager.instance.getCreatures().ToArray());
	}

	[Fact]
	public void AButtonPressedAfterTheComboWindowDoesNotChain()
	{
		StartLevel();
		Play.Tap(840, 620);
		Assert.True(ComboSystem.getInstance().comboActive);
		Play.Wait(0.6f);
		Play.Tap(840, 620);
		Assert.Equal(0, ComboSystem.getInstance().IndexHitMax);
		Play.Wait(2f);
		Assert.False(ComboSystem.getInstance().comboActive);
		Assert.Equal(0, GameManager.instance.Stats.Combos);
	}

	[Fact]
	public void WalkingOntoBonusesRaisesLifeAndFury()
	{
		StartLevel();
		Player.instance.Hp = 50;
		// dropped as a dead enemy drops it, a step ahead up the screen: it waits there
		Vector3 fwd = GUIGame.instance.m_gameCamera.forward;
		Vector3 ahead = Player.instance.Position + new Vector3(fwd.x, 0, fwd.z).normalized * 1.5f + new Vector3(0, 0.2f, 0);
		RoundManager.instance.BonusSystem.addBonus(BonusType.LIFE, ahead, Quaternion.identity);
		Play.Frames(2);
		Assert.Contains("model Bonus LIFE at", Play.Screen());

		Input.TouchDown(0, 133, 592);
		Play.Frames(1);
		Stick(30, 1f);
		Input.TouchUp(0);
		Play.Frames(2);
		Assert.Equal(75, Player.instance.Hp);
		Assert.Equal(0, Player.instance.furyValue);
		Assert.Equal(1, GameManager.instance.Stats.HPCollected);
		Assert.DoesNotContain("model Bonus", Play.Screen());

		RoundManager.instance.BonusSystem.addBonus(BonusType.RAGE, Player.instance.Position + new Vector3(0, 0.2f, 0), Quaternion.identity);
		Play.Frames(2);
		Assert.Equal(25, Player.instance.furyValue);
		Assert.Equal(1, GameManager.instance.Stats.FuryCollected);
	}

	[Fact]
	public void PathsGoStraightAcrossTheFieldAndRoundAWall()
	{
		StartLevel();
		Router router = Router.getInstance();
		CellID from = new CellID(10, 10);
		CellID to = new CellID(16, 10);
		System.Collections.Generic.List<CellID> path = router.GeneratePath(from, to);
		Assert.Equal(7, path.Count);
		Assert.Equal(from, path[0]);
		Assert.Equal(to, path[6]);

		for (int y = 4; y <= 16; y++)
			router.PFSMap.setValue(new CellID(13, y), PFSType.BAR);
		path = router.GeneratePath(from, to);
		Assert.True(path.Count > 7);
		Assert.Equal(to, path[path.Count - 1]);
		for (int i = 1; i < path.Count; i++)
		{
			Assert.NotEqual(PFSType.BAR, router.PFSMap.getValue(path[i]));
			Assert.True(path[i].GetDistance(path[i - 1]) < 1.5f);
		}

		for (int x = 13; x <= 19; x++)
		{
			router.PFSMap.setValue(new CellID(x, 4), PFSType.BAR);
			router.PFSMap.setValue(new CellID(x, 16), PFSType.BAR);
		}
		for (int y = 4; y <= 16; y++)
			router.PFSMap.setValue(new CellID(19, y), PFSType.BAR);
		Assert.Null(router.GeneratePath(from, to));

		// a mobile waits before a path cell that another one holds, and does not cross it
		Creature mob = PlaceCreature();
		mob.enabled = false;
		mob.m_Navigator.stopMove();
		mob.transform.position = router.GetCoordAtCell(10, 20);
		mob.m_Navigator.tick();
		mob.m_Navigator.startMove(new CellID(16, 20));
		router.PFSMap.setValue(new CellID(12, 20), PFSType.TEMPBAR);
		for (int i = 0; i < 90; i++)
			mob.m_Navigator.tick();
		Assert.Equal(new CellID(11, 20), router.GetCellAtCoords(mob.Position));
	}
}
