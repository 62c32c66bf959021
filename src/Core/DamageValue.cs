/*
 * Pairs one Damage with the mobiles it has already hit, starting empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageValue {
	public Damage m_damage;
	public List<Mobile2> m_listTarget;
	
	public DamageValue(Damage damage) {
		m_damage = damage;
		m_listTarget = new List<Mobile2>();
	}
}
