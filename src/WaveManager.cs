/*
 * Builds a timed spawn queue for the current level on wake and drains it frame by frame, placing
 * creatures on free spawn points. Awake loads the creature prefabs and lets initBathSpawn or
 * initCorridorSpawn fill m_listWaves with random waves. It then flattens them through
 * WaveEnemy.getSpawnList into m_listSpawn, with times relative to m_startSpawn. Update spawns the
 * queue head once its time plus the running delay m_deltaSpawn has passed. It stalls while
 * RoundManager reports too many creatures, or while a boss waits for the field to clear. When the
 * queue and the field are both empty, the level ends once; setCurrentWave skips the queue ahead to
 * a given wave.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour {
	

	
	
    /// <summary>
    /// Assigned in Awake, so the most recently woken WaveManager is the one reached here.
    /// </summary>
    public static WaveManager instance;
	
	/// <summary>
	/// Live creature cap; at 6 or more, Update holds the schedule by growing m_deltaSpawn.
	/// </summary>
	static int MAX_COUNT_ENEMY = 6;	
	
	
	
	private List<WaveEnemy>       m_listWaves = new List<WaveEnemy>();
	/// <summary>
	/// Flat spawn queue built in Awake; Update reads and removes only index 0.
	/// </summary>
	private List<EnemySpawnEntry> m_listSpawn = new List<EnemySpawnEntry>();
	
	
	private Mobile2 MAGE;
	private Mobile2 GUN;
	private Mobile2 SWORD;
	private Mobile2 SWORD_BIG;
	private Mobile2 PEASANT;
	private Mobile2 BOSS;
	private Mobile2 FEMALE;
	
	public Transform[] m_spawnPoints;
	
	/// <summary>
	/// Extra seconds added to every entry's scheduled time. It grows while spawning is blocked and
	/// after each spawn, and the idle catch-up in Update can rewrite it.
	/// </summary>
	private float m_deltaSpawn;
	/// <summary>
	/// Time.time at the end of Awake; entry times count from here.
	/// </summary>
	private float m_startSpawn;
	/// <summary>
	/// Seconds spent with nothing due and no creature alive; reset on each spawn attempt.
	/// </summary>
	private float m_nonSpawnDelta;
	
	/// <summary>
	/// Index into m_spawnPoints, advanced after each spawn or occupied cell and wrapped back to 0.
	/// </summary>
	private int   m_curSpawnPoint;
	
	private WaveEnemy m_curWave;
	
	/// <summary>
	/// Guards endLevel so it is called at most once.
	/// </summary>
	private bool m_loadLevel;
	
	/// <summary>
	/// Wave index last started by a spawn or set by setCurrentWave, exposed through curIndexWave.
	/// </summary>
	private int m_curIndexWave;
	
	
	
	private void Awake() {
		instance = this;
		m_curIndexWave = 0;
		
		
		
		GUN = (Mobile2)Resources.Load("Prefab/Creatures/peasant_gun", typeof(Mobile2));
		SWORD = (Mobile2)Resources.Load("Prefab/Creatures/warrior_sword", typeof(Mobile2));
		SWORD_BIG = (Mobile2)Resources.Load("Prefab/Creatures/warrior_sword_big", typeof(Mobile2));
		PEASANT = (Mobile2)Resources.Load("Prefab/Creatures/peasant_axe", typeof(Mobile2));
		
		// Needs GameManager.instance set before this Awake runs. Bridge_1 and Bridge_2 load no
		// BOSS, so initCorridorSpawn adds no boss wave there. A level not listed gets no waves at
		// all.
		switch (GameManager.instance.CurrentLevel) {
			case Levels.Bath:
                BOSS = (Mobile2)Resources.Load("Prefab/Creatures/knight", typeof(Mobile2));
				
				initBathSpawn();
				break;
				
			case Levels.Bridge_1:
				MAGE = (Mobile2)Resources.Load("Prefab/Creatures/mage", typeof(Mobile2));
				FEMALE = (Mobile2)Resources.Load("Prefab/Creatures/peasant_female", typeof(Mobile2));
				initCorridorSpawn();
				break;
				
			case Levels.Bridge_2:
				MAGE = (Mobile2)Resources.Load("Prefab/Creatures/mage", typeof(Mobile2));
				FEMALE = (Mobile2)Resources.Load("Prefab/Creatures/peasant_female", typeof(Mobile2));
				initCorridorSpawn();
				break;
				
			case Levels.Bridge_3:
				BOSS = (Mobile2)Resources.Load("Prefab/Creatures/blacksmith", typeof(Mobile2));
				FEMALE = (Mobile2)Resources.Load("Prefab/Creatures/peasant_female", typeof(Mobile2));
				MAGE = (Mobile2)Resources.Load("Prefab/Creatures/mage", typeof(Mobile2));
				initCorridorSpawn();
				break;
				
			case Levels.Tree:
				BOSS = (Mobile2)Resources.Load("Prefab/Creatures/butcher", typeof(Mobile2));
				MAGE = (Mobile2)Resources.Load("Prefab/Creatures/mage", typeof(Mobile2));
				FEMALE = (Mobile2)Resources.Load("Prefab/Creatures/peasant_female", typeof(Mobile2));
				initCorridorSpawn();
				break;
				
			case Levels.Village:
				BOSS = (Mobile2)Resources.Load("Prefab/Creatures/executioner", typeof(Mobile2));
				MAGE = (Mobile2)Resources.Load("Prefab/Creatures/mage", typeof(Mobile2));
				FEMALE = (Mobile2)Resources.Load("Prefab/Creatures/peasant_female", typeof(Mobile2));
				initCorridorSpawn();
				break;
				
			default:
				break;
		}
		
		float curDeltaTimeSpawn = 0;
		
		int curWaveIndex = 0;
		
		// Each wave begins 5 seconds after the previous wave's last entry time. For example, if
		// wave 0's last entry sits at 10, wave 1's first subwave starts at 15.
		foreach (WaveEnemy curWave in m_listWaves)
		{
			int countSpawnWave = m_listSpawn.Count;
			
			m_listSpawn.AddRange( curWave.getSpawnList(curDeltaTimeSpawn) );
			
			// Only waves after the first get their opening entry flagged, because countSpawnWave
			// is 0 for wave 0. That wave's first entry keeps m_startWave false and index 0.
			if(countSpawnWave > 0)
			{
				m_listSpawn[countSpawnWave].m_startWave = true;
				m_listSpawn[countSpawnWave].m_indexWave = curWaveIndex;
			}
			
			// Reads the last queued entry, so the queue must hold at least one entry after each
			// wave is added.
			curDeltaTimeSpawn = m_listSpawn[m_listSpawn.Count-1].m_time + 5.0f;
			
			curWaveIndex += 1;
		}
				
		m_startSpawn = Time.time;
		m_deltaSpawn = 0;
		m_curSpawnPoint = 0;
	}
    
    void Start () 
	{
	}
	
	public bool isNextEnemyStartWave() {
		return m_listSpawn.Count > 0 && m_listSpawn[0].m_startWave;
	}
	
	
	/// <summary>
	/// Each frame handles at most the queue head, choosing between stalling, spawning and idle
	/// catch-up. With the queue empty, it waits for the field to clear and then ends the level.
	/// </summary>
	void Update ()
	{
       	if(m_listSpawn.Count > 0)
		{
			EnemySpawnEntry curentEnemy = m_listSpawn[0];
			
			// Blocked at the cap, or when a boss is next and any creature lives. Adding deltaTime
			// pushes the head's due time back by exactly the time spent blocked.
			if(RoundManager.instance.getCreaturesCount() >= MAX_COUNT_ENEMY || (curentEnemy.m_enemy.m_isBoss && RoundManager.instance.getCreaturesCount() > 0))
			{
				m_deltaSpawn += Time.deltaTime;
			}else if(curentEnemy.m_time + m_startSpawn + m_deltaSpawn <= Time.time)
			{
				// An entry is due when m_time + m_startSpawn + m_deltaSpawn <= Time.time; for
				// example, m_time 15, start 2 and delta 4 make it due from 21. The cutscene or
				// wave message runs before the cell check. So on a frame when the cell is taken,
				// they run while the entry stays queued.
				if (curentEnemy.m_enemy.m_isBoss) {
					RoundManager.instance.playBossCutScene();
				} else  if (isNextEnemyStartWave()) {
					MessageSystem.instance.ShowNewWaveMessage();
				}
				
				
				m_nonSpawnDelta = 0;
				
				CellID cellID = Router.getInstance().GetCellAtCoords(m_spawnPoints[m_curSpawnPoint].position);
				
				// A spawn point whose cell is not EMPTY is skipped. The next point is tried on a
				// later frame, and nothing spawns now.
				if(Router.getInstance().PFSMap.getValue(cellID) != PFSType.EMPTY)
				{
					m_curSpawnPoint += 1;
					
					if(m_curSpawnPoint >= m_spawnPoints.Length)
						m_curSpawnPoint = 0;
					
					return;
				}
				
				Mobile2 newEnemy;
				
				// A boss appears at RoundManager's StartBossPosition, although the cell check
				// above still tests the current spawn point.
				if (curentEnemy.m_enemy.m_isBoss) {
					newEnemy = (Mobile2)Instantiate(curentEnemy.m_enemy, RoundManager.instance.StartBossPosition.position,
						RoundManager.instance.StartBossPosition.rotation);
				} else {
					Vector3 coordAtCell = Router.getInstance().GetCoordAtCell(cellID);
					// Takes the horizontal position from the cell center and the height from the
					// spawn point.
					coordAtCell.y = m_spawnPoints[m_curSpawnPoint].position.y;
					newEnemy = (Mobile2)Instantiate(curentEnemy.m_enemy, coordAtCell, m_spawnPoints[m_curSpawnPoint].rotation);
				}
				
				RoundManager.instance.addCreature(newEnemy);
				
				
				newEnemy.transform.parent = RoundManager.instance.m_gameLevel.transform;
				
				// Opening a wave, or spawning a boss, records the wave index and saves the game,
				// unless the player is dying or dead.
				if (curentEnemy.m_startWave || newEnemy.m_isBoss)
				{
					m_curIndexWave = curentEnemy.m_indexWave;
					
					if (Player.instance.getState() != MobileState.DEATH && Player.instance.getState() != MobileState.DYING)
						GameManager.instance.saveGame();
				}
				
				m_listSpawn.RemoveAt(0);
				// Spaces spawns by 2 seconds, plus 3 more each time the spawn points wrap. With 3
				// points, the spawn after the third waits 5 extra seconds.
				m_deltaSpawn += 2;
				
				m_curSpawnPoint += 1;
				
				if(m_curSpawnPoint >= m_spawnPoints.Length)
				{
					m_deltaSpawn += 3.0f;
					m_curSpawnPoint = 0;
				}
				
			}else if(RoundManager.instance.getCreaturesCount() == 0)
			{
				//устраняем случай когда враги не успевают доходить до player
				//и все заканчивается		
				m_nonSpawnDelta += Time.deltaTime;
				
				// After more than 3 idle seconds, the delay is rewritten so the head is due now.
				// For example, m_time 40, start 0 and Time.time 30 give m_deltaSpawn -10, and 40 +
				// 0 - 10 = 30. The head was not yet due here, so this moves the schedule earlier,
				// never later.
				if(m_nonSpawnDelta > 3.0f)
				{
					m_deltaSpawn = Time.time - curentEnemy.m_time - m_startSpawn;
				}
			}
			
		}else if(!m_loadLevel && RoundManager.instance.getCreaturesCount() == 0)
		{
			// The flag limits endLevel(true) to a single call.
			m_loadLevel = true;
			m_curIndexWave = 0;
			
			RoundManager.instance.endLevel(true);
		}
		
    }
	
	/// <summary>
	/// Builds 7 random waves, each with 4 to 6 enemies because integer Random.Range excludes its
	/// maximum, then a single boss wave. Each wave is one subwave, with addTime(10) for the random
	/// waves and 5 for the boss.
	/// </summary>
	private void initBathSpawn()
	{
		for (int i = 0; i < 7; i++)
		{
			int countWarriors = 0;
			int typeWarrior;
			
			WaveEnemy curWave = new WaveEnemy();
			SubWaveEnemy curSubWave = new SubWaveEnemy();
			
			int countEnemye = Random.Range(4, 7);
			
			for (int j = 0; j < countEnemye; j++)
			{
					// Type 0 is a sword of either size, 1 a peasant and 2 a gun. After a wave's
					// first 0, later 0 rolls are redrawn as 1 or 2, so a wave holds at most one
					// sword.
					typeWarrior = Random.Range(0, 3);
				
				switch(typeWarrior)
				{
					case 0:
				        countWarriors++;
						
						if(countWarriors > 1)
						   typeWarrior = Random.Range(1, 3);
						
						break;
				}
				
				switch(typeWarrior)
				{
					case 0:
					     if (Random.value > 0.5f) curSubWave.addEnemy(SWORD, 1);
						 else curSubWave.addEnemy(SWORD_BIG, 1);
						 break;
						 
					case 1:
						 curSubWave.addEnemy(PEASANT, 1);
						 break;
						 
					case 2:
						 curSubWave.addEnemy(GUN, 1);
						 break;
				}
			}
			
			curSubWave.addTime(10);
			curWave.addSubWave(curSubWave);
			m_listWaves.Add(curWave);
		}
		
		WaveEnemy   curWave0 = new WaveEnemy();
		SubWaveEnemy curSubWave0 = new SubWaveEnemy();
		curSubWave0.addEnemy(BOSS, 1);
		curSubWave0.addTime(5);
		curWave0.addSubWave(curSubWave0);
		m_listWaves.Add(curWave0);
	}
	
	/// <summary>
	/// Same shape as initBathSpawn, but with four types: 0 gun, 1 peasant or female, 2 sword of
	/// either size, 3 mage. The boss wave is added only when Awake loaded a BOSS.
	/// </summary>
	private void initCorridorSpawn()
	{
		for (int i = 0; i < 7; i++) {
			int countWarriors = 0;
			int countMage = 0;
			int typeWarrior;
			
			WaveEnemy curWave = new WaveEnemy();
			SubWaveEnemy curSubWave = new SubWaveEnemy();
			
			int countEnemye = Random.Range(4, 7);
			
			for (int j = 0; j < countEnemye; j++)
			{
				// The counters track raw rolls of 0 and 3. From the third 0 onward a roll is
				// redrawn, also excluding 3 once more than two 3s were rolled, and the 3 case
				// mirrors this. A redrawn value is not counted, so a redraw landing on 3 or 0 can
				// still add a mage or gun past two.
				typeWarrior = Random.Range(0, 4);
				
				switch(typeWarrior)
				{
					case 0:
				        countWarriors++;
						
						if(countWarriors > 2)
						{
						   if(countMage > 2)
						       typeWarrior = Random.Range(1, 3);
						   else
							  typeWarrior = Random.Range(1, 4);
						}
						
						break;
					   
					case 3:
				         countMage++;
						
						if(countMage > 2)
						{
						   if(countWarriors > 2)
						       typeWarrior = Random.Range(1, 3);
						   else
							  typeWarrior = Random.Range(0, 3);
						}
						
						break;
				}
				
				switch(typeWarrior)
				{
						case 0: curSubWave.addEnemy(GUN, 1); break;
						case 1: if(Random.value > 0.5f) curSubWave.addEnemy(PEASANT, 1);
						        else curSubWave.addEnemy(FEMALE, 1);
								break;
						case 2: if( Random.value > 0.5f ) curSubWave.addEnemy(SWORD, 1);
						        else curSubWave.addEnemy(SWORD_BIG, 1);
								break;
						case 3: curSubWave.addEnemy(MAGE, 1); break;
				}
			}
			
			curSubWave.addTime(10);
			curWave.addSubWave(curSubWave);
			m_listWaves.Add(curWave);
		}
		
		if (BOSS != null) {
			WaveEnemy   curWave0 = new WaveEnemy();
			SubWaveEnemy curSubWave0 = new SubWaveEnemy();
			curSubWave0.addEnemy(BOSS, 1);
			curSubWave0.addTime(5);
			curWave0.addSubWave(curSubWave0);
			m_listWaves.Add(curWave0);
		}
	}
	    
	
	/// <summary>
	/// Two waves of six peasants, each a single subwave with addTime(15).
	/// </summary>
	private void initBathSpawn2()
	{
		WaveEnemy   curWave0 = new WaveEnemy();
		SubWaveEnemy curSubWave0 = new SubWaveEnemy();
		
		curSubWave0.addEnemy(PEASANT, 6);
		curSubWave0.addTime(15);
		curWave0.addSubWave(curSubWave0);
		m_listWaves.Add(curWave0);
		
		
		WaveEnemy   curWave1 = new WaveEnemy();
		SubWaveEnemy curSubWave1 = new SubWaveEnemy();
		curSubWave1.addEnemy(PEASANT, 6);
		curSubWave1.addTime(15);
		curWave1.addSubWave(curSubWave1);
		m_listWaves.Add(curWave1);
	}
	
	/// <summary>
	/// Two waves of three subwaves each, mixing swords with guns and a mage, then a boss wave. It
	/// uses SWORD, GUN, MAGE and BOSS, so all four must be loaded.
	/// </summary>
	private void initBathSpawn1()
	{
		WaveEnemy   curWave0 = new WaveEnemy();
		SubWaveEnemy curSubWave00 = new SubWaveEnemy();
		
		curSubWave00.addEnemy(SWORD, 2);
		
		curSubWave00.addTime(15);
		
		curWave0.addSubWave(curSubWave00);
		
		SubWaveEnemy curSubWave01 = new SubWaveEnemy();
		curSubWave01.addEnemy(SWORD, 4);
		
		curSubWave01.addTime(20);
		
		curWave0.addSubWave(curSubWave01);
		
		SubWaveEnemy curSubWave02 = new SubWaveEnemy();
		curSubWave02.addEnemy(SWORD, 2);
		
		curSubWave02.addTime(20);
		
		curWave0.addSubWave(curSubWave02);
		
		m_listWaves.Add(curWave0);
		
		WaveEnemy   curWave1 = new WaveEnemy();
		SubWaveEnemy curSubWave10 = new SubWaveEnemy();
		curSubWave10.addEnemy(SWORD, 4);
		curSubWave10.addEnemy(GUN, 1);
		
		curSubWave10.addTime(20);
		
		curWave1.addSubWave(curSubWave10);
		
		SubWaveEnemy curSubWave11 = new SubWaveEnemy();
		curSubWave11.addEnemy(SWORD, 2);
		curSubWave11.addEnemy(MAGE, 1);
		
		curSubWave11.addTime(20);
		
		curWave1.addSubWave(curSubWave11);
		
		SubWaveEnemy curSubWave12 = new SubWaveEnemy();
		curSubWave12.addEnemy(SWORD, 4);
		curSubWave12.addEnemy(GUN, 2);
		
		curSubWave12.addTime(20);
		
		curWave1.addSubWave(curSubWave12);
		
		m_listWaves.Add(curWave1);
		
		WaveEnemy   curWave3 = new WaveEnemy();
		SubWaveEnemy curSubWave30 = new SubWaveEnemy();
		curSubWave30.addEnemy(BOSS, 1);
		curSubWave30.addTime(5);
		curWave3.addSubWave(curSubWave30);
		m_listWaves.Add(curWave3);
	}
	
	/// <summary>
	/// One wave of two swords in a single subwave with addTime(15).
	/// </summary>
	private void initBridge1Spawn()
	{
		WaveEnemy   curWave0 = new WaveEnemy();
		SubWaveEnemy curSubWave00 = new SubWaveEnemy();
		
		curSubWave00.addEnemy(SWORD, 2);
		
		curSubWave00.addTime(15);
		
		curWave0.addSubWave(curSubWave00);
		
		m_listWaves.Add(curWave0);
	}
	
	/// <summary>
	/// One wave of two swords in a single subwave with addTime(15).
	/// </summary>
	private void initBridge2Spawn()
	{
		WaveEnemy   curWave0 = new WaveEnemy();
		SubWaveEnemy curSubWave00 = new SubWaveEnemy();
		
		curSubWave00.addEnemy(SWORD, 2);
		
		curSubWave00.addTime(15);
		
		curWave0.addSubWave(curSubWave00);
		
		m_listWaves.Add(curWave0);
	}
	
	/// <summary>
	/// One wave of two swords in a single subwave with addTime(15).
	/// </summary>
	private void initBridge3Spawn()
	{
		WaveEnemy   curWave0 = new WaveEnemy();
		SubWaveEnemy curSubWave00 = new SubWaveEnemy();
		
		curSubWave00.addEnemy(SWORD, 2);
		
		curSubWave00.addTime(15);
		
		curWave0.addSubWave(curSubWave00);
		
		m_listWaves.Add(curWave0);
	}
	
	/// <summary>
	/// One wave of two swords in a single subwave with addTime(15).
	/// </summary>
	private void initTreeSpawn()
	{
		WaveEnemy   curWave0 = new WaveEnemy();
		SubWaveEnemy curSubWave00 = new SubWaveEnemy();
		
		curSubWave00.addEnemy(SWORD, 2);
		
		curSubWave00.addTime(15);
		
		curWave0.addSubWave(curSubWave00);
		
		m_listWaves.Add(curWave0);
	}
	
	/// <summary>
	/// One wave of two swords in a single subwave with addTime(15).
	/// </summary>
	private void initVillageSpawn()
	{
		WaveEnemy   curWave0 = new WaveEnemy();
		SubWaveEnemy curSubWave00 = new SubWaveEnemy();
		
		curSubWave00.addEnemy(SWORD, 2);
		
		curSubWave00.addTime(15);
		
		curWave0.addSubWave(curSubWave00);
		
		m_listWaves.Add(curWave0);
	}
	
	public int curIndexWave
	{
		get{	return m_curIndexWave;}
	}
		
	/// <summary>
	/// For a nonzero wave, drops entries from the queue front until the entry that opens that wave,
	/// which stays queued. For example, setCurrentWave(2) discards waves 0 and 1. If no entry
	/// matches, the queue empties, and Update ends the level once the field is clear. Wave 0 only
	/// resets the index, since wave 0's opening entry carries no m_startWave flag.
	/// </summary>
	public void setCurrentWave(int wave)
	{
		if (wave == 0)
		{
			m_curIndexWave = 0;
			return;
		}
		
		while(m_listSpawn.Count > 0)
		{
			EnemySpawnEntry curEnemy = m_listSpawn[0];
			
			if (curEnemy.m_startWave && curEnemy.m_indexWave == wave)
			{
				m_curIndexWave = wave;
				break;
			}
			
			m_listSpawn.RemoveAt( 0 );
		}
	}
}
