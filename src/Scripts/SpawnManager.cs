/*
 * While RoundManager counts fewer than m_maxCreatures, spawns a random creature at a random spawn
 * point once per m_spawnTimeout seconds and registers it with RoundManager. Awake stores the
 * component in a static field for other scripts.
 */
using UnityEngine;

// ********************************************************
// Этот скрипт обрабатывает появления существ
public class SpawnManager : MonoBehaviour
{
	public static 	SpawnManager 			instance;
	
	public          Mobile2[] 				m_aviableCreatures;
	public 			Transform[] 			m_spawnPoints;
	public			int   					m_maxCreatures;
	
	/// <summary>
	/// Starts at 0, so the first spawn happens on the first Update where the creature count is
	/// below the limit.
	/// </summary>
	private			float					m_nextSpawn;
	private 		float					m_spawnTimeout = 3.0f;

	// ***********************************************
	void Awake()
	{
		instance = this;
	}	
	// ***********************************************
	// Use this for initialization
	void Start ()
	{		
	}
	// ***********************************************
	// Update is called once per frame
	void Update ()
	{
		float 	time = Time.time;
		
		if (RoundManager.instance.getCreaturesCount() < m_maxCreatures)
		{
			if (time >= m_nextSpawn)
			{
				// The timer moves before spawning. With the 3 second timeout, a spawn at time 10
				// blocks the next one until time 13, and at most one creature spawns per frame.
				m_nextSpawn = time + m_spawnTimeout;
			
				int 		randomPointId = Random.Range(0, m_spawnPoints.Length);			
				Transform 	t = m_spawnPoints[randomPointId]; 
				
			
				int				creatureIndex = Random.Range(0, m_aviableCreatures.Length);
				Mobile2 		creature = (Mobile2) Instantiate(m_aviableCreatures[creatureIndex], t.position, t.rotation);
				
				// регистрируем вновь созданное существо в  системе отстлеживания уничтожения
				RoundManager.instance.addCreature(creature);
			}
		}
	}	
	// ***********************************************
}
