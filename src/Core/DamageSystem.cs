/*
 * Tracks pending melee damage windows and applies them each frame to creatures and the player.
 * createDamage sends gun and staff owners to their weapon's shoot or cast and queues a DamageValue
 * only for other weapon types. Update ticks bullets, removes stale entries, then tests every
 * remaining entry against each creature and the living player through checkDamage. Each entry
 * keeps its own list of mobiles already struck, so one swing damages a target at most once.
 * instance is assigned in Awake, so other scripts can reach it only after this component has
 * woken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DamageSystem : MonoBehaviour {

	public static DamageSystem instance;
	
	private List<DamageValue> listDamage = new List<DamageValue>();
	
	private ArrayList m_tempList = new ArrayList();
	
	public BulletList m_bulletList = new BulletList();
	
	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		m_bulletList.tick();
		
		m_tempList.Clear();
		// Walks backwards so RemoveAt does not shift an unvisited entry into the index just
		// checked.
		for (int i=listDamage.Count-1; i>=0; i--) {
			Damage damage = listDamage[i].m_damage;
			// An entry is dropped once it is switched off, past its end time, or its owner is dead
			// or in a finishing hit.
			if (!damage.m_active || damage.timeEnd < Time.time || damage.owner.getState()==MobileState.DEATH || damage.owner.getState()==MobileState.FINALHIT) {
				listDamage.RemoveAt(i);
				continue;
			}
		}
		
		foreach(DamageValue damageValue in listDamage) {
			
			// бежим по крипам
			ArrayList listCreature = RoundManager.instance.getCreatures();
			foreach(Creature creature in listCreature) {
				
				// проверяем нанесение урона
				checkDamage(damageValue.m_damage, creature, ref damageValue.m_listTarget);
			}

			if (Player.instance.getState() != MobileState.DEATH && Player.instance.getState() != MobileState.DYING) {
				checkDamage(damageValue.m_damage, Player.instance, ref damageValue.m_listTarget);
			}
		}
		
	}
	
	private void checkDamage(Damage damage, Mobile2 mob, ref List<Mobile2> listDamCr) {
		// Mobiles of the same type never damage each other, so creatures ignore creatures.
		if (damage.owner.m_type == mob.m_type) return;
		
		// A hit needs the owner still in ATTACK, a target not yet struck by this entry, and a
		// positive weapon-contact test.
		if (damage.m_active && damage.owner.getState()==MobileState.ATTACK && !listDamCr.Contains(mob) && damage.owner != mob && damage.owner.checkWeaponHit(mob)) {
			
			if (mob.isVulnerable()) {
				mob.Hp -= damage.damage;
				
				if (mob.m_type == MobileType.Creature) {
					GameManager.instance.Stats.OnHit();
				}
			}
	
			// The target is recorded even when invulnerable, so this swing never tests it again.
			listDamCr.Add(mob);
			
			// post action
			bool break_attack = false;
			if (damage.isBreakAttack()) {
				
				// Non-bosses are always interrupted, while a boss is interrupted on about one hit
				// in ten.
				if (!mob.m_isBoss || Random.value < 0.1f) {
					break_attack = true;
					mob.breakAttack();
					// The victim's own queued damage is switched off so an interrupted swing
					// cannot land.
					deactivateDamageFromMob(mob);
					mob.deactivateWeaponHit();
				}
			}
			
			if (mob.isVulnerable()) {
				// An attacking target keeps its animation unless the hit just broke its attack.
				if (!mob.isAttack() || break_attack) {
					mob.playHitAnim(damage.owner, damage.getHitAnim());
				}
			}
			
			if (damage.owner.m_type == MobileType.Player) {
				CameraControl.instance.BeginQuakeEffect(0.5f);
			}
			
			if (mob.m_isBoss && mob.Hp == 0) {
				Player.instance.playFinishHit(mob);
			}
			
		}
		
	}
	
	private void deactivateDamageFromMob(Mobile2 mob) {
		foreach(DamageValue damageValue in listDamage) {
			if(damageValue.m_damage.owner==mob) {
				damageValue.m_damage.m_active = false;
			}
		}
	}
	
	
	/// <summary>
	/// Creates the damage.
	/// </summary>
	/// <param name='owner'>
	/// Кто нанес урон.
	/// </param>
	public void createDamage(Mobile2 owner, int damage, bool breakAttack, float timeLength, HitAnim hitAnim) {
		
		if (owner.m_curWeaponType == WeaponType.Gun) {
			owner.m_curWeapon.shoot();
		} else if (owner.m_curWeaponType == WeaponType.Staff) {
			owner.m_curWeapon.cast();
		} else {
			
			// Example: Time.time 10 and timeLength 0.3 give timeEnd 10.3, and Update drops the
			// entry on the first frame after that.
			listDamage.Add(new DamageValue(new Damage(owner, damage, Time.time + timeLength, breakAttack, hitAnim)));
			
		}
	}
	
	public void instantDamage(Mobile2 target, int damage) {
		if (target.isVulnerable()) {
			target.Hp -= damage;
		}
	}
}
