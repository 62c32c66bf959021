/*
 * Controls a corpse's lifetime. Init starts a 5-second countdown and returns the time of removal.
 * Update spawns two destroy effects 0.3 s before the end, only once thanks to m_Effect. At the end
 * it may drop a bonus, removes any attached weapon and destroys itself. Before Init runs,
 * time_destroy is zero, so the first Update would destroy the object at once.
 */
using UnityEngine;

public class DieCreature : MonoBehaviour {

	private static Vector3 m_tmpVec;
	
	public WeaponType m_useWeapon;

	public SoundSystem m_soundSystem;

	float delta_destroy = 5f;
	float time_destroy;
	
	GameObject m_weapon;
	
	bool m_Effect;
	
	// Use this for initialization
	void Awake () {
		m_soundSystem = gameObject.GetComponent<SoundSystem>();
	}
	
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!m_Effect && Time.time >= time_destroy - 0.3f) {
			m_Effect = true;
			
			// Both effects are loaded from Resources and placed 0.2 units above the corpse.
			Object obj = Resources.Load("Prefab/Effects/Destroy", typeof(GameObject));

			GameObject creature = (GameObject)Instantiate(obj);
			Vector3 v1 = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);
			creature.transform.position = v1;
			
			obj = Resources.Load("Prefab/Effects/Destroy Soul", typeof(GameObject));

			creature = (GameObject)Instantiate(obj);
			v1 = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);
			creature.transform.position = v1;
		}
		
		if (Time.time >= time_destroy) {
			
			// The bonus is rotated to face the player.
			Vector3 direction = Player.instance.Position - transform.position;
			Quaternion rot = Quaternion.LookRotation(direction);
			
			m_tmpVec = transform.position;
			m_tmpVec.y += 0.2f;
			
			// A random bonus drops with a chance of one in two.
			if (Random.value < 0.5f) {
				RoundManager.instance.BonusSystem.addBonus(BonusType.RANDOM, m_tmpVec, rot);
			}
			
			// The weapon attached through addWeapon is destroyed together with the corpse.
			if (m_weapon != null) {
				Destroy(m_weapon);
			}
			
			Destroy(gameObject);
		}
				
	}
	
	public float Init() {
		
		m_Effect = false;
		
		// Removal is scheduled delta_destroy (5 s) from now, and the same time is returned to the
		// caller.
		time_destroy = Time.time + delta_destroy;
		
		return time_destroy;
		
	}
	
	public void addWeapon(GameObject weapon) {
		m_weapon = weapon;
	}
	
	public SoundSystem SoundSystem {
	    get { return m_soundSystem; }
	}
}
