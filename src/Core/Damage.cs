/*
 * Damage holds one melee hit window: who deals it, how much, the time it expires, whether it
 * interrupts the victim's attack and which hit animation to play. Everything is fixed at
 * construction except the public m_active flag, which can switch the window off early.
 */
using UnityEngine;

public class Damage {
	private static int idCounter = 0;
	
	private int m_id;
	private int m_damage;
	private Mobile2 m_owner;
	private float m_timeEnd;
	private bool m_breakAttack;
	private HitAnim m_hitAnim;
	
	public bool m_active = true;
	
	public int id {
	    get { return m_id; }
	}
	
	public int damage {
	    get { return m_damage; }
	}
	
	public float timeEnd {
	    get { return m_timeEnd; }
	}
	
	public Mobile2 owner {
	    get { return m_owner; }
	}
	
	public Damage(Mobile2 owner, int damage, float timeEnd, bool breakAttack, HitAnim hitAnim) {
		m_damage = damage;
		m_owner = owner;
		m_timeEnd = timeEnd;
		m_breakAttack = breakAttack;
		m_hitAnim = hitAnim;
		
		// Post-increment on a static counter shared by every instance, so the first Damage gets id
		// 0 and the next gets 1.
		m_id = idCounter ++;
	}
	
	public bool isBreakAttack() {
		return m_breakAttack;
	}
	
	public HitAnim getHitAnim() {
		return m_hitAnim;
	}
}
