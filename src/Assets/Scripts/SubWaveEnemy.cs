using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ********************************************************
// Описание враждебных юнитов которые будут в очередном подволне
public class EnemyEntry
{
	public	Mobile2			m_enemy;
	public  int             m_count;
	
	public EnemyEntry(Mobile2 enemy, int count)
	{
		m_enemy = enemy;
		m_count = count;
	}
}

// ********************************************************
// Описание подволны для конкретной волны
public class SubWaveEnemy
{	
	public	float							m_deltaTime;
	private List<EnemyEntry>				m_enemyList = new List<EnemyEntry>();
	
	public void addEnemy(Mobile2 enemy, int count)
	{
		m_enemyList.Add(new EnemyEntry(enemy, count));
	}
	
	public void addTime(float delta)
	{
		// Replaces any earlier delay rather than adding to it.
		m_deltaTime = delta;
	}
	
	// возвращает список монстров которые будут добавлены в очередь
	public ArrayList getEnemyArray()
	{
		// Each entry expands to m_count copies of the same reference, in list order. A count of
		// zero or less adds nothing.
		ArrayList wares = new ArrayList();
		
		foreach(EnemyEntry enemy in m_enemyList)
		{
			for(int i = 0; i < enemy.m_count; i++)
			{
				wares.Add(enemy.m_enemy);
			}
		}
		
		return wares;
	}
}
