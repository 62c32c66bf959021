/*
 * Groups subwaves into one wave and turns them into spawn entries with times relative to a start
 * offset, which WaveManager queues.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveEnemy
{
	private List<SubWaveEnemy> m_listSubWaves = new List<SubWaveEnemy>();
	
	public WaveEnemy() {}
	
	public void addSubWave(SubWaveEnemy subWave)
	{
		m_listSubWaves.Add(subWave);
	}
	
	/// <summary>
	/// All enemies of a subwave share one time, and each later subwave starts the previous one's
	/// m_deltaTime later. With deltaTime 5 and deltas 15, 20, 20, entries fall at 5, 20 and 40.
	/// </summary>
	public List<EnemySpawnEntry> getSpawnList(float deltaTime)
	{
		var listRes = new List<EnemySpawnEntry>();
		float curtDeltaTime = deltaTime;
		
		foreach (SubWaveEnemy curSubWave in m_listSubWaves)
		{
			var enemyArray = curSubWave.getEnemyArray();
			
			foreach(Mobile2 enemy in enemyArray)
			   listRes.Add( new EnemySpawnEntry(enemy, curtDeltaTime) );
			
			curtDeltaTime += curSubWave.m_deltaTime;
		}
		
		return listRes;
	}
}

/// <summary>
/// One queued spawn; WaveManager sets the wave flag and index on a wave's opening entry.
/// </summary>
public class EnemySpawnEntry
{
   public Mobile2 m_enemy;
   public float m_time;
   public bool m_startWave;
   public int m_indexWave;
   
   public EnemySpawnEntry(Mobile2 enemy, float time)
   {
	  m_enemy = enemy;
	  m_time = time;
   }
}
