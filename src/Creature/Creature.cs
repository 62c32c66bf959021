/*
 * Drives an enemy unit. Start spawns its model, tints the outfit, picks weapons and builds a
 * Navigator. Update runs tick each frame unless time is paused. tick aligns the controller with an
 * animated dummy node, steers and turns toward the player, and on a randomized interval advances a
 * NONE, ATTACK or MOVE state machine. Attacks play an animation, schedule endAttackAnim and set a
 * cooldown, and breakAttack cancels all of that. Bosses also start a slow-motion intro and update
 * the boss health bar.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Creature")]
public class Creature : Mobile2 {
	/// <summary>
	/// The state machine steps every 200 ms plus up to 300 ms of random delay, so creatures do not
	/// all decide on the same frame.
	/// </summary>
	private static int TICK_TIMEOUT = 200;
	private static int TICK_TIMEOUT_DELTA = 300;
	
	private static int TICK_RECALC_PFS;
	private static int TICK_RECALC_PFS_DELTA;
	
	//
	private float prev_tick = 0f;
	private float next_tick = 0f;
	private float cur_time = 0f;
	//
	private float m_timeNextAttack;
	//
	private float next_calc_pfs = 0f;
	
	public bool m_useVisibility = false;
	public bool m_useDistanceAttack = false;
	
	// текущая цель крипа
	private Player m_Target;
	
	// алгоритм поиска пути
	public Navigator m_Navigator;
	
	public GameObject m_prefabCreature;
	public GameObject m_prefabBullet;
	
	public int m_TimeoutAttack = 700;
	public bool m_updateLookAtEveryFrame = true;
	
	public int m_startGroundEffect = 0;
	
	// ячейка цели при последнем рассчете пути
	private CellID m_PrevCellTarget = CellID.Invalid;	
	
	private Color m_colorOutfit;
	
	private float m_maxHp;
	
	public void InitCreature() {
		if (!m_isBoss) {
			if (m_enemyType == EnemyType.Peasant || m_enemyType == EnemyType.Warrior) {
				// Random.Range with ints excludes the upper bound, so weapon is 0, 1 or 2 and the
				// default branch is never taken.
				int weapon = Random.Range(0, 3);
				switch (weapon) {
				case 0:
					m_curWeaponType = WeaponType.Alebarda;
					break;
				case 1:
					m_curWeaponType = WeaponType.Axe;
					break;
				case 2:
					m_curWeaponType = WeaponType.Mace;
					break;
				default:
					break;
				}
				
				// A coin flip decides whether the animator uses two-handed animations.
				m_Animator.m_TwoHandsRegime = (Random.value > 0.5f) ? true : false;
			}
		}
		
		// The model carries a mesh for every weapon, and each block hides one that does not match
		// the chosen type.
		if (m_curWeaponType != WeaponType.Staff) {
			Transform staff = Utils.FindNode(m_model.transform, "Staff");
			if (staff!=null) {
				staff.renderer.enabled = false;
			}
		}
		
		if (m_curWeaponType != WeaponType.Mace) {
			Transform mace = Utils.FindNode(m_model.transform, "Mace");
			if (mace!=null) {
				mace.renderer.enabled = false;
			}
		}
		
		if (m_curWeaponType != WeaponType.Axe) {
			Transform axe = Utils.FindNode(m_model.transform, "Axe");
			if (axe!=null) {
				axe.renderer.enabled = false;
			}
		}
		
		if (m_curWeaponType != WeaponType.Alebarda) {
			Transform alebarda = Utils.FindNode(m_model.transform, "Alebarda");
			if (alebarda!=null) {
				alebarda.renderer.enabled = false;
			}
		}
		
		if (m_curWeaponType != WeaponType.Sword) {
			Transform sword = Utils.FindNode(m_model.transform, "Sword");
			if (sword!=null) {
				sword.renderer.enabled = false;
			}
		}
		
		if (m_curWeaponType != WeaponType.Gun) {
			Transform gun = Utils.FindNode(m_model.transform, "Gun");
			if (gun!=null) {
				gun.renderer.enabled = false;
			}
		}
		
		if (m_curWeaponType != WeaponType.Pitchfork) {
			Transform pitchfork = Utils.FindNode(m_model.transform, "Pitchfork");
			if (pitchfork!=null) {
				pitchfork.renderer.enabled = false;
			}
		}
	}
	
	void Awake() {
		
	}
	
	// Use this for initialization
	void Start () {
		// The starting Hp is kept as the maximum so the boss bar can show a percentage.
		m_maxHp = Hp;
		
		m_type = MobileType.Creature;
		
		m_model = (GameObject)Instantiate(m_prefabCreature, transform.position, transform.rotation);
		m_modelEffect = m_model;
		
		Transform tr = null;
		switch(m_enemyType) {
		case EnemyType.Peasant:
			tr = Utils.FindNode(m_model.transform, "peasant male");
			break;
		case EnemyType.Warrior:
			tr = Utils.FindNode(m_model.transform, "Knight Small");
			if (tr==null) {
				tr = Utils.FindNode(m_model.transform, "Knight Big");
			}
			break;
		case EnemyType.Gun:
			tr = Utils.FindNode(m_model.transform, "peasant male gun");
			break;
		case EnemyType.Female:
			tr = Utils.FindNode(m_model.transform, "peasant female");
			break;
		default:
			break;
		}
		if (tr!=null) {
			SkinnedMeshRenderer render = tr.gameObject.GetComponent<SkinnedMeshRenderer>();
			if (render!=null) {
				// Each colour channel is a random value in [0.25, 0.75), which avoids near-black
				// and near-white outfits.
				render.material.color = new Color(Random.value/2+0.25f, Random.value/2+0.25f, Random.value/2+0.25f);
				m_colorOutfit = render.material.color;
			}
		}
		
		// init runs only after the model exists, because it searches m_model for nodes.
		init();
		
		m_Navigator = new Navigator(this);
		
		if (m_isBoss) {
			CameraControl.instance.BeginSlowMotion(m_cameraTransform, 3f);
			// Cinema mode is switched off after the same 3 seconds that the slow motion lasts.
			Invoke("endCinemaRegime", 3f);
			
			GUIGame.instance.cinemaRegime(true);
			
			GUIIndicators.instance.showBossLife();
		}
		
		m_soundSystemWeapon = m_soundSystem;
		m_soundSystemWeapon.m_AudioSource = m_soundSystem.m_AudioSource;
		
	}
	
	private void endCinemaRegime() {
		GUIGame.instance.cinemaRegime(false);
	}
	
	protected override void init() {
		base.init();
		
		// The weapon type must be chosen before Weapon.initByType builds the weapon object for it.
		InitCreature();
		m_curWeapon = Weapon.initByType(this, m_curWeaponType);
		
		m_Animator.Init(this);
		
		
		// target between creature and player
		m_Target = Player.instance;
		
		// Two spellings of the dummy node are tried, and tick depends on this node being found.
		m_transformPosition = Utils.FindNode(m_model.transform, "Position Dummy001");
		if (m_transformPosition == null) {
			m_transformPosition = Utils.FindNode(m_model.transform, "PositionDummy001");
		}
		
		m_FinishHitPosition = Utils.FindNode(m_model.transform, "Peasant_warrior Spine");
	}
	
	// Update is called once per frame
	void Update () {
		// Skips all logic while the game is paused with a zero time scale.
		if (Time.timeScale==0f) return;
		tick();
	}
	
	protected override void tick () {
		base.tick();
		
		if (getState()==MobileState.DYING) return;

		if (m_state == MobileState.DEATH) {
			return;
		}
		
		if (m_isBoss) {
			GUIIndicators.instance.setBossLifePercent((int)(Hp/m_maxHp*100));
		}
		
		// During a finishing hit the creature only halts its movement and does nothing else.
		if (m_isFinishHit && m_state == MobileState.FINALHIT) {
			m_Navigator.stopMove();
			return;
		}
		
		// Hp at or below zero triggers death unless a finishing hit is in progress.
		if (Hp <= 0) {
			if (!m_isFinishHit) {
				onDead();
			}
			return;
		}
		
		cur_time = Time.time;
		
		
		// выравниваем главный компонент Controller по точке, которая находится в анимации.
		// Position Dummy001 анимируется, поэтому главный контроллер перемещается в ее позицию,
		// а модель сдвигается обратно на ту же величину.
		m_tmpVector = m_transformPosition.position - transform.position;
		// Gravity is added to the offset so the controller also stays pressed to the ground.
		m_Controller.Move(m_tmpVector + Physics.gravity);
		
		m_deltaCollision = m_transformPosition.position - transform.position;
		// The model is shifted back by whatever distance the controller failed to cover, keeping
		// the model visually in place.
		m_model.transform.position = m_model.transform.position - m_deltaCollision;
		
		
		// крип использует алгоритм поиска пути каждый раз при перемещении
		if (!isAttack() && m_state != MobileState.HIT) {
			m_Navigator.tick();
		}
		
		// крип сам поворачивается к цели
		updateLookAt();
		
		// Decisions run only when the randomized timer expires, not every frame.
		if (cur_time >= next_tick) {
			switch(m_state) {
			case MobileState.NONE:
				if (isPossibleAttack()) {
					onAttack();
				} else if (isNeedMove()) {
					onMove();
				}
				break;
			case MobileState.ATTACK:
				// An attack continues while the target is in reach or a swing animation is still
				// playing; otherwise the creature interrupts it and either chases or idles.
				if (isPossibleAttack() || isAttack()) {
					tickAttack();
					
				} else {
					breakAttack();
					
					if (isNeedMove()) {
						onMove();
					} else {
						onNone();
						if (m_enemyType==EnemyType.Mage) {
							m_Animator.PlayAnimState(AnimState.Idle);
						}
					}
				}
				break;
			case MobileState.MOVE:
				tickMove();
				break;
			default:
				break;
			}
			
			prev_tick = cur_time;
			// Example: Random.Range(0, 300) returns 0 to 299, so the next step comes 0.2 to 0.499
			// s after this one.
			next_tick = prev_tick + TICK_TIMEOUT/1000f + Random.Range(0, TICK_TIMEOUT_DELTA)/1000f;
		}
		
	}
	
	public override void onDead() {
		base.onDead();
		
		// The guard keeps the kill from being counted or the death state from being set twice.
		if (m_state!=MobileState.DEATH) {
			Hp = 0;
		
			breakAttack();
			
			m_Navigator.stopMove();
			
			setState(MobileState.DEATH);
			
			GameManager.instance.Stats.OnKill();
			
		}
		
		if (m_isBoss) {
			GUIIndicators.instance.hideBossLife();
		}
		
	}
	
	protected override bool isPossibleAttack() {
		
		bool result = true;
		
		// Distance is measured between the cells of the creature and its target.
		float dist = PositionCell.GetDistance(m_Target.PositionCell);
		
		// The visibility ray is cast only when that option is on and the two are not in the same
		// cell.
		if (dist > 0f && m_useVisibility) {
			
			int layerMask =  256;		// temp hardcode: player=8
			Vector3 deltaPos = new Vector3(0f, 1.5f, 0f);
			
			Vector3 posTmp = new Vector3(Position.x + deltaPos.x, Position.y + deltaPos.y, Position.z + deltaPos.z);
			
			Vector3 dir = m_Target.Position - Position;
			
			Ray ray = new Ray(posTmp, dir);
			
			// Anything on the masked layer between the two blocks the attack, and the ray is cast
			// from 1.5 units above the creature.
			result = !Physics.Raycast(ray, dist, layerMask);
				
			// time to show ray for debug
			Debug.DrawRay(ray.origin, dir, Color.blue);
			
		}
		
		return (result && dist <= m_AttackDistance);
		
	}
	
	private void updateLookAt() {
		// The creature turns only when it is not mid-swing, or when it is a gunner whose shot has
		// not fired yet.
		if (!isAttack() || (m_enemyType == EnemyType.Gun && !m_shootEvent)) {
			if (m_state != MobileState.HIT) {
				if (m_state == MobileState.ATTACK) {
					
					// поворачиваем именно модель, а не корневой объект
					Vector3 dir = m_Target.Position - m_model.transform.position;
					Quaternion newRot = m_model.transform.rotation;
					
					newRot.SetLookRotation(dir);
					// A factor of deltaTime*10 closes about a sixth of the angle per frame at 60
					// fps, so the turn is smooth.
					transform.rotation = Quaternion.Slerp(m_model.transform.rotation, newRot, Time.deltaTime*10);
					
					// корневой объект тоже не должен оставаться перпендикулярен модели, так что приравниваем
					m_model.transform.rotation = transform.rotation;
					
				}
			}
		}
	}
	
	// нужно перемещение?
	private bool isNeedMove() {
		float dist = PositionCell.GetDistance(m_Target.PositionCell);
		return (dist > m_AttackDistance);
	}
	
	// начинаем новое движение к цели
	private void onMove() {

		// calc next time
		next_calc_pfs = cur_time + TICK_RECALC_PFS/1000f + Random.Range(0, TICK_RECALC_PFS_DELTA)/1000f;
		
		// start move
		setState(MobileState.MOVE);
		
		m_Navigator.startMove(m_Target.PositionCell);
	}
	
	// переходим в состояние ожидания
	private void onNone() {

		setState(MobileState.NONE);
	}
	
	// крип достаточно близок к цели, и начинаем атаку
	private void onAttack() {
		// Resetting the cooldown to zero makes the following tickAttack swing at once.
		m_timeNextAttack = 0f;
		setState(MobileState.ATTACK);
		tickAttack();
	}
	
	private void tickAttack() {
		// позиция цели может обновиться, еще не заступив в новую ячейку (в ячейке будет старая)
		
		updateLookAt();
		
		// A new swing starts only when the cooldown from the previous one has passed.
		if (m_timeNextAttack <= cur_time) {
			m_isAttack = true;
			
			float timeAttack = m_Animator.PlayAnimState(AnimState.Attack, false);
					
			// The player's position is stored when the swing starts, so later movement does not
			// change its aim.
			m_targetPos = Player.instance.Position;
			m_shootEvent = false;
			
			if (m_curWeaponType == WeaponType.Staff) {
				
				m_curWeapon.mageCast(true);
				m_curWeapon.startCastTargetEffect();
				
			}
			
			// m_isAttack stays true until endAttackAnim runs when the animation ends, or until
			// breakAttack calls it early.
			Invoke("endAttackAnim", timeAttack);
			
			if (m_isBoss && m_startGroundEffect > 0) {
				m_curWeapon.startGroundEffect(m_startGroundEffect * Utils.AnimTimeFrame);
			}
			
			// Example: cur_time 5, m_TimeoutAttack 700 and a 1.2 s animation give the next swing
			// at 6.9.
			m_timeNextAttack = cur_time + m_TimeoutAttack/1000f + timeAttack;
		}
	}
	
	public override void breakAttack () {
		m_curWeapon.stopGroundEffect();
		
		base.breakAttack ();
		
		endAttackAnim();
		deactivateWeaponHit();
		
		// The scheduled endAttackAnim is cancelled so it cannot fire after an interrupted swing
		// has ended.
		CancelInvoke("endAttackAnim");
		m_Animator.stopAttackEvent();
		
	}
	
	private void endAttackAnim() {
		m_isAttack = false;
		// The model is snapped back onto the root object after the swing.
		m_model.transform.position = transform.position;
	}
	
	private void tickMove() {

		// дошли до цели, достигли радиуса атаки
		if (m_Navigator.isPathFinished() || isPossibleAttack()) {
			
			m_Navigator.stopMove();
			
			onNone();
		} else {
			// The path is rebuilt only when the target has changed cell and the recalculation
			// timer has expired.
			if (isTargetChangePosition() && isReadyRecalcPath()) {
				m_PrevCellTarget = m_Target.PositionCell;
				if (m_PrevCellTarget != CellID.Invalid) {
					
					m_Navigator.stopMove();
					onNone();
				
					// After stopping, the creature either attacks right away or starts a new path
					// to the target's current cell.
					if (isPossibleAttack()) {
						onAttack();
					} else {
						onMove();
					}
				}
			}
		}
	}
	
	private bool isTargetChangePosition() {
		return (m_PrevCellTarget != m_Target.PositionCell);
	}
	
	private bool isReadyRecalcPath() {
		return (next_calc_pfs <= cur_time);
	}
	
	public override void setState(MobileState newState) {
		base.setState (newState);
		
		// Being hit always halts any movement in progress.
		if (m_state == MobileState.HIT) {
			m_Navigator.stopMove();
		}
	}
	
	public override bool isAttack() {
		return m_isAttack;
	}
	
	public Color colorOutfit {
		get {
			return m_colorOutfit;
		}
	}
}
