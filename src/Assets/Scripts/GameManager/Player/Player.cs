/*
 * Drives the player character every frame. tick reads movement and fury input from GUIGame and
 * moves a CharacterController using the animation's position dummy plus a smoothed velocity. It
 * also nudges idle creatures aside and passes attack handling to ComboSystem. Fury attacks and
 * finishing blows are run by Invoke timers: fury damage fires at the trail-event times of
 * attack_fury, and playFinishHit leads to beginBossDeathAnim, which plays the kill and calls
 * onDead on the enemy. Skin and weapon swaps replace the model or weapon object, rerun init and
 * resume the current clip at the same time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Player")]
public class Player : Mobile2
{
	/// <summary>
	/// getSpeed uses these for the MOVE_FAST and RUN states; the MOVE state uses the inherited
	/// m_Speed.
	/// </summary>
	public float 					m_speedWalkFast;
    public float 					m_speedRun;
	public GUITexture 				m_TextureMove;
    public GUITexture 				m_TextureMoveFast;
    public GUITexture 				m_TextureRun;
    public GUITexture 				m_TextureAttack;
	/// <summary>
	/// Fury meter. The furyValue setter caps it at 100 but sets no lower bound.
	/// </summary>
	private int	 					m_fury = 0;
	/// <summary>
	/// Set when tick starts a fury attack and cleared in eventAnimEnd. While it is true, isAttack
	/// returns true and isVulnerable returns false.
	/// </summary>
	private bool 					m_furyAttack = false;
	
	/// <summary>
	/// Read from the starting model's material in Awake. OnHitAnimEnded writes them back to undo
	/// the heavy-hit outline.
	/// </summary>
	private Color 					m_prevColorOutline;
	private float 					m_prevWidthOutline;

	public List<SkinnedMeshRenderer> m_listWeapons = new List<SkinnedMeshRenderer>();
    public List<SkinnedMeshRenderer> m_listSkins = new List<SkinnedMeshRenderer>();

	
	/// <summary>
	/// -1 stands for nothing applied yet, so the first changeWeapon call with a valid ID gets past
	/// the same-ID check; m_curSkinID works the same way for changeSkin.
	/// </summary>
	private int m_curWeaponID = -1;
    public int WeaponID { get { return m_curWeaponID; } }
	
	private int m_curSkinID = -1;
    public int SkinID { get { return m_curSkinID; } }

    public Transform m_gameCamera;
    /// <summary>
    /// Smoothed velocity that tick lerps toward the desired move velocity. It drops to zero on any
    /// frame with no usable move input.
    /// </summary>
    private Vector3 m_MoveSpeed = new Vector3();

    /// <summary>
    /// Assigned in init, so after a skin or weapon swap it still points at this object.
    /// </summary>
    static public Player instance;
    public SkinnedMeshRenderer m_meshModelRenderer = null;
    /// <summary>
    /// Set when a heavy hit has brightened the outline, so that OnHitAnimEnded knows to restore it.
    /// </summary>
    private bool m_useOutline;
    private float m_SpeedSmooth = 10.0f;
    /// <summary>
    /// Target of the current finishing blow. playFinishHit must set it before beginBossDeathAnim or
    /// playFinishAttackSound runs.
    /// </summary>
    private Mobile2 m_lastEnemy;
    public Player()
    {
    }

	/// <summary>
	/// init runs first because it finds m_meshModelRenderer. The outline values are captured from
	/// that renderer before changeSkin replaces the model, and later restores use these captured
	/// values.
	/// </summary>
	void Awake()
	{
		init();
		
		m_curWeapon = Weapon.initByType(this, m_curWeaponType);
		
		m_prevColorOutline = m_meshModelRenderer.material.GetColor("_OutlineColor");
		m_prevWidthOutline = m_meshModelRenderer.material.GetFloat("_Outline");

        changeSkin(PlayerSkin.TOWEL);
        changeWeapon(PlayerWeapon.BRUSH);
	}
	
	/// <summary>
	/// Rebinds the model's dummy nodes and rebuilds the animation tables. It runs again after every
	/// skin or weapon swap, because those swaps replace m_model or m_modelWeapon.
	/// </summary>
	protected override void init()
	{
		base.init();

        instance = this;

		m_type = MobileType.Player;
		
		m_transformPosition = Utils.FindNode(m_model.transform, "Position Dummy");
		m_FinishHitPosition = Utils.FindNode(m_model.transform, "Finish Hit Point 01");
		m_FinishHitPosition2 = Utils.FindNode(m_model.transform, "Finish Hit Point 02");

        // If no node has this tag, m_meshModelRenderer keeps whatever value it already had.
        Transform tr = Utils.FindNodeByTag(m_model.transform, "demon_model");
        if (tr != null)
        {
            m_meshModelRenderer = tr.GetComponent<SkinnedMeshRenderer>();
        }
		
		m_Animator.m_DefDescr.WalkNames = new string[3];
	    m_Animator.m_DefDescr.WalkNames[0] = "walk";
	    m_Animator.m_DefDescr.WalkNames[1] = "walk_fast";
	    m_Animator.m_DefDescr.WalkNames[2] = "run";
	    m_Animator.m_DefDescr.WalkSpeeds = new float[3];
	    m_Animator.m_DefDescr.WalkSpeeds[0] = 1.0f;
	    m_Animator.m_DefDescr.WalkSpeeds[1] = 1.0f;
	    m_Animator.m_DefDescr.WalkSpeeds[2] = 1.0f;

		// Attack clips come in step/_end pairs, forming four three-step chains (attack0, attack3,
		// attack6, attack9). attack_fury sits at index 12, and AttackSpeeds below is parallel to
		// this array by index.
		m_Animator.m_DefDescr.AttackNames = new string[25];
	    m_Animator.m_DefDescr.AttackNames[0] = "attack0";
	    m_Animator.m_DefDescr.AttackNames[1] = "attack0_end";
	    m_Animator.m_DefDescr.AttackNames[2] = "attack0_1";
	    m_Animator.m_DefDescr.AttackNames[3] = "attack0_1_end";
	    m_Animator.m_DefDescr.AttackNames[4] = "attack0_1_2";
	    m_Animator.m_DefDescr.AttackNames[5] = "attack0_1_2_end";
	    m_Animator.m_DefDescr.AttackNames[6] = "attack3";
	    m_Animator.m_DefDescr.AttackNames[7] = "attack3_end";
	    m_Animator.m_DefDescr.AttackNames[8] = "attack3_4";
	    m_Animator.m_DefDescr.AttackNames[9] = "attack3_4_end";
	    m_Animator.m_DefDescr.AttackNames[10] = "attack3_4_5";
	    m_Animator.m_DefDescr.AttackNames[11] = "attack3_4_5_end";
	    m_Animator.m_DefDescr.AttackNames[12] = "attack_fury";
	    m_Animator.m_DefDescr.AttackNames[13] = "attack6";
	    m_Animator.m_DefDescr.AttackNames[14] = "attack6_end";
	    m_Animator.m_DefDescr.AttackNames[15] = "attack6_7";
	    m_Animator.m_DefDescr.AttackNames[16] = "attack6_7_end";
	    m_Animator.m_DefDescr.AttackNames[17] = "attack6_7_8";
	    m_Animator.m_DefDescr.AttackNames[18] = "attack6_7_8_end";
	    m_Animator.m_DefDescr.AttackNames[19] = "attack9";
	    m_Animator.m_DefDescr.AttackNames[20] = "attack9_end";
	    m_Animator.m_DefDescr.AttackNames[21] = "attack9_10";
	    m_Animator.m_DefDescr.AttackNames[22] = "attack9_10_end";
	    m_Animator.m_DefDescr.AttackNames[23] = "attack9_10_11";
	    m_Animator.m_DefDescr.AttackNames[24] = "attack9_10_11_end";
	    m_Animator.m_DefDescr.AttackSpeeds = new float[25];
	    m_Animator.m_DefDescr.AttackSpeeds[0] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[1] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[2] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[3] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[4] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[5] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[6] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[7] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[8] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[9] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[10] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[11] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[12] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[13] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[14] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[15] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[16] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[17] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[18] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[19] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[20] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[21] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[22] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[23] = 1.0f;
	    m_Animator.m_DefDescr.AttackSpeeds[24] = 1.0f;

	    m_Animator.m_DefDescr.IdleName = "idle";
	    // The idle clip plays at a quarter of its normal speed.
	    m_Animator.m_DefDescr.IdleSpeed = 0.25f;
		
		m_Animator.m_DefDescr.HitNames = new string [3];
	    m_Animator.m_DefDescr.HitNames[0] = "on_hit";
	    m_Animator.m_DefDescr.HitNames[1] = "on_hit2";
	    m_Animator.m_DefDescr.HitNames[2] = "on_hit3";
	    m_Animator.m_DefDescr.HitSpeeds = new float[3];
	    m_Animator.m_DefDescr.HitSpeeds[0] = 1.0f;
	    m_Animator.m_DefDescr.HitSpeeds[1] = 1.0f;
	    m_Animator.m_DefDescr.HitSpeeds[2] = 1.0f;

		m_Animator.Init(this);
	}
	
	void Start()
	{
		// Hp is passed straight through as the life percentage.
		GUIIndicators.instance.setFuryPercent(furyValue);
		GUIIndicators.instance.setLifePercent(Hp);
	}
	
	/// <summary>
	/// tick runs first so the weapon and effect objects follow the pose computed this frame.
	/// m_modelEffect is used whenever m_modelWeapon exists.
	/// </summary>
	void Update()
	{
	    tick();
		
		if (m_modelWeapon != null)
		{
			m_modelWeapon.transform.position = m_model.transform.position;
			m_modelWeapon.transform.rotation = m_model.transform.rotation;
			
			m_modelEffect.transform.position = m_model.transform.position;
			m_modelEffect.transform.rotation = m_model.transform.rotation;
		}
	}
	
	protected override void tick()
	{		
		// While a finishing-blow clip is playing, the whole tick is skipped, including the death
		// check and input handling.
		if (m_Animator.animation.IsPlaying("finish") ||
		    m_Animator.animation.IsPlaying("finish2"))
		    return; 
		
		m_isFinishHit = false;
		
		// Footstep effects only appear when the squared speed is above 9, meaning a speed above 3.
		// Each foot has its own 0.3 s cooldown. The right foot counts as planted within 0.05 of
		// the position dummy's height, the left foot below an absolute y of 0.11.
		if (m_effectStep != null && m_Animator.getSqSpeed() > 9.0f)
		{
			if (m_nextEffectStepR < Time.time)
			{
				if (Mathf.Abs(m_transformFootR.position.y - m_transformPosition.position.y) < 0.05f)
				{
			         Instantiate(m_effectStep, m_transformFootR.position, m_transformFootR.rotation);
				     m_nextEffectStepR = Time.time + 0.3f;
				}
			}
			if (m_nextEffectStepL < Time.time)
			{
				if (m_transformFootL.position.y < 0.11f)
				{
					
					 Instantiate( m_effectStep, m_transformFootL.position, m_transformFootL.rotation);
					 m_nextEffectStepL = Time.time + 0.3f;
				}
			}
		}

        // After death, only the footstep logic above still runs.
        if (m_state == MobileState.DEATH)
            return;

		base.tick();
		
		// When Hp reaches zero or less, the state switches to DEATH here once; later ticks stop at
		// the DEATH check above.
		if (Hp <= 0)
		{
		    setState(MobileState.DEATH);
		    onDead();
			return;
		}
		
        m_tmpVector = m_transformPosition.position;
        m_tmpVector.y = 0.0f;

		// Root motion: the controller is moved by the dummy-to-root offset so collisions can limit
		// it. The model is then shifted back by the dummy-to-root offset that remains, leaving the
		// dummy on the controller's position.
		m_tmpVector = m_transformPosition.position - base.transform.position;
		m_Controller.Move(m_tmpVector);

        m_deltaCollision = m_transformPosition.position - base.transform.position;
        m_model.transform.position -= m_deltaCollision;

        // Столкновения с мобами
        CharacterController cc = m_Controller;
        // p1 and p2 are the bottom and top of the controller capsule in world space. The cast
        // sweeps that capsule 0.2 units forward.
        Vector3 p1 = base.transform.position + cc.center + Vector3.up * -cc.height * 0.5f;
        Vector3 p2 = p1 + Vector3.up * cc.height;

        RaycastHit[] hits = Physics.CapsuleCastAll(p1, p2, cc.radius, base.transform.forward, 0.2f);
        foreach (RaycastHit hit in hits)
        {
            if (hit.transform.gameObject.layer == 12) // Creature
            {
                Creature creature = hit.transform.gameObject.GetComponent<Creature>();
                // Only creatures that are alive, not being finished, not in the NONE or HIT state
                // and not attacking get pushed.
                if (creature != null &&
                    creature.getState() != MobileState.DEATH &&
                    creature.getState() != MobileState.FINALHIT &&
                    creature.getState() != MobileState.NONE &&
                    creature.getState() != MobileState.HIT &&
                    !creature.isAttack())
                {
                    // The push is 1/50 unit per frame away from the player. y is zeroed after
                    // normalising, so any height difference shortens the push. For an offset of
                    // (3,0,4) the push is (0.012,0,0.016). Gravity is added to the push, then the
                    // creature's model is snapped to its new Position.
                    m_tmpVector = creature.transform.position - base.transform.position;
                    m_tmpVector.Normalize();
                    m_tmpVector.y = 0;
                    m_tmpVector /= 50.0f;

                    creature.m_Controller.Move(m_tmpVector + Physics.gravity);
                    creature.m_model.transform.position = creature.Position;
                }
            }
        }

		PositionCell = Router.getInstance().GetCellAtCoords(Position);
        Vector3 moveDir = Vector3.zero;

        // Starts the fury clip and camera animation and schedules eventAnimEnd at the clip's
        // length. It also schedules eventFuryAttackDamage once per trail event of attack_fury, at
        // that event's start time. The meter is emptied and ComboSystem is not ticked on this
        // frame.
        if (GUIGame.instance.isFury())
        {
            GameManager.instance.Stats.OnFuryAttack();
            activateAnimEvent("attack_fury", 0.0f);
            
            float timeAnim = m_Animator.PlayAnimState(AnimState.Fury);
            CameraControl.instance.animCamera(CameraAnim.FURY);
            CameraControl.instance.animRegime = true;
            m_curWeapon.furyAttack(true);

            GUIGame.instance.cinemaRegime(true);
            Invoke("eventAnimEnd", timeAnim);

            EventEx ex;
			m_Animator.m_DefDescr.dicAnimEventHit.TryGetValue("attack_fury", out ex);
            if (ex != null)
            {
                foreach (AnimEvent animEvent in ex.trailEvents)
    	        {
                    Invoke("eventFuryAttackDamage", animEvent.startTime);
                }
            }

            m_furyAttack = true;
            GUIGame.instance.setFuryButton(false);
            furyValue = 0;
        }
        else
        {
            ComboSystem.getInstance().tick();
        }
        
		Vector3 moveDirDesire = Vector3.zero;

		// Movement only happens with move input while not attacking. The HIT state also blocks
		// movement, but in that case m_MoveSpeed is kept rather than reset.
		if (GUIGame.instance.isMove() && !isAttack())
		{
			if(!isAttack() && m_state != MobileState.HIT)
			{
			    // The GUI move mode is also used as the state, which is how getSpeed picks the
			    // speed.
			    m_Animator.setWalkMode(GUIGame.instance.getMoveMode());
			    setState(GUIGame.instance.getMoveMode());
				
				moveDirDesire = GUIGame.instance.getMoveDir();
				
				moveDir = moveDirDesire * getSpeed();

                // The lerp factor is 10·dt. At 50 fps (dt 0.02) this closes 20% of the remaining
                // gap each frame.
                m_MoveSpeed = Vector3.Lerp(m_MoveSpeed, moveDir, m_SpeedSmooth * Time.deltaTime);

				// Gravity is added to the velocity before both are scaled by dt.
				m_Controller.Move((Time.deltaTime) * (m_MoveSpeed + Physics.gravity));

                m_model.transform.position = Position;

                Quaternion targetRot = base.transform.rotation;
			    targetRot.SetLookRotation(m_MoveSpeed);
			    // The root turns toward the smoothed velocity at a rate of 10·dt, and the model
			    // copies the root's rotation.
			    base.transform.rotation = Quaternion.Slerp(base.transform.rotation, targetRot, Time.deltaTime * 10);
			
			    m_model.transform.rotation = base.transform.rotation;
			}
			
			          
		}
		else
		{
            // Velocity drops to zero at once, so the next movement speeds up from rest.
            m_MoveSpeed = Vector3.zero;
		}
	}


    /// <summary>
    /// Invoked when the fury clip ends; it hands the camera and HUD back to normal play.
    /// </summary>
    void eventAnimEnd()
    {
        m_furyAttack = false;
        
        CameraControl.instance.animRegime = false;
        GUIGame.instance.cinemaRegime(false);
    }
    
    /// <summary>
    /// Invoked once per fury trail event. Bosses take 200 damage, then get a finishing blow if Hp
    /// is exactly 0 and they are not already dying, or a heavy hit otherwise. Every other creature
    /// is killed outright. Looping from the end means removing an entry would not shift the indices
    /// still to be visited.
    /// </summary>
    void eventFuryAttackDamage()
    {
        playFurySound();

        ArrayList listCreatures = RoundManager.instance.getCreatures();
        for (int i = listCreatures.Count - 1; i >= 0; i--)
        {
            Creature enemy = (Creature)listCreatures[i];
            if (enemy.m_isBoss)
            {
                DamageSystem.instance.instantDamage(enemy, 200);
                if (enemy.Hp == 0 && enemy.getState() != MobileState.DEATH && enemy.getState() != MobileState.FINALHIT)
                    playFinishHit(enemy);
                else
				    enemy.playHitAnim(Player.instance, HitAnim.Heavy);
            }
            else
            {
                enemy.onDead();
            }
        }
        
    }

    /// <summary>
    /// Stats are counted on every call. A boss is finished only once, guarded by FinishHit: two
    /// fade segments are queued (frames 0–9 and 10–20, in Utils.AnimTimeFrame units), and
    /// beginBossDeathAnim is scheduled at frame 9. Other enemies go straight to beginBossDeathAnim.
    /// </summary>
    public void playFinishHit(Mobile2 enemy)
    {
        GameManager.instance.Stats.OnFatality();
        
        m_lastEnemy = enemy;
        if (enemy.m_isBoss)
        {
            if (!enemy.FinishHit)
            {
                enemy.FinishHit = true;
                enemy.setState(MobileState.DYING);
                GUIGame.instance.m_fadeScene.addFadeData(new FadeData(0.0f * Utils.AnimTimeFrame, 9.0f * Utils.AnimTimeFrame, true));
                GUIGame.instance.m_fadeScene.addFadeData(new FadeData(10.0f * Utils.AnimTimeFrame, 20.0f * Utils.AnimTimeFrame, false));
                GUIGame.instance.m_fadeScene.startFade();
                Invoke("beginBossDeathAnim", 9.0f * Utils.AnimTimeFrame);
                GUIGame.instance.cinemaRegime(true);
            }
        }
        else
        {
            beginBossDeathAnim();
        }
    }

    /// <summary>
    /// Moves the root and the model together and re-syncs the weapon and effect objects.
    /// </summary>
    public void setPosition(Vector3 pos)
    {
        transform.position = pos;
        m_model.transform.position = pos;

        if (m_modelWeapon != null)
        {
            m_modelWeapon.transform.position = m_model.transform.position;
			m_modelWeapon.transform.rotation = m_model.transform.rotation;
			
            m_modelEffect.transform.position = m_model.transform.position;
            m_modelEffect.transform.rotation = m_model.transform.rotation;
        }
    }

    /// <summary>
    /// Handles both boss and regular kills. For a boss, the player is teleported to
    /// KillBossPosPlayer, and slow motion and the cinema mode last for the length of the boss's
    /// death clip. For a regular kill, the FinishHit clip and a camera animation play, with the hit
    /// sound at frame 68.
    /// </summary>
    void beginBossDeathAnim()
    {
        breakAttack();
        FinishHit = true;

        if (m_lastEnemy.m_isBoss)
        {
            Vector3 pos = RoundManager.instance.KillBossPosPlayer.position;
            transform.position = pos;
            m_model.transform.position = pos;
            m_Animator.PlayAnimState(AnimState.Fury);
            float timeAnim = m_lastEnemy.m_Animator.animation[m_lastEnemy.m_Animator.m_DeathAnimName].length;
            
            CameraControl.instance.BeginSlowMotion(m_lastEnemy.m_cameraTransform, timeAnim);
            Invoke("endCinemaRegime", timeAnim);
            
            Invoke("playFinishAttackSound", 2.0f);
        }
        else
        {
            m_Animator.PlayAnimState(AnimState.FinishHit);
            CameraControl.instance.animCamera(CameraAnim.FINISH);

            Invoke("playFinishAttackSound", 68 * Utils.AnimTimeFrame);
        }
            
            

        lookAtTarget(m_lastEnemy.transform.position);
        m_lastEnemy.FinishHit = true;

        m_lastEnemy.setState(MobileState.FINALHIT);
        // Enabling the idle clip and sampling it once poses the enemy immediately.
        m_lastEnemy.m_Animator.animation[m_lastEnemy.m_Animator.m_DefDescr.IdleName].enabled = true;
        m_lastEnemy.m_Animator.animation.Sample();

        m_lastEnemy.onDead();
    }

	void playFurySound()
	{
		if (m_soundSystem != null)
        {
			m_soundSystem.PlayFurySound();
        }
	}

    void playFinishAttackSound()
    {
        // The Warrior enemy type gets the metal hit sound; every other type gets the non-metal
        // one.
        if (m_lastEnemy.m_enemyType == EnemyType.Warrior)
            m_soundSystemWeapon.PlayWeaponHitOnMetal();
        else
            m_soundSystemWeapon.PlayWeaponHitOnNonMetal();
    }

    void endCinemaRegime()
    {
        GUIGame.instance.cinemaRegime(false);
    }

    public void lookAtTarget(Vector3 target)
    {
        Vector3 enemyPos = target;
        // y is flattened to the player's height so the model only turns about the vertical axis.
        enemyPos.y = transform.position.y;
        m_model.transform.LookAt(enemyPos);

        if (m_modelWeapon != null)
        {
            m_modelWeapon.transform.position = m_model.transform.position;
            m_modelWeapon.transform.rotation = m_model.transform.rotation;
            m_modelEffect.transform.position = m_model.transform.position;
            m_modelEffect.transform.rotation = m_model.transform.rotation;
        }
    }

    // Повернуть модель к ближайшему врагу
    public void lookAtEnemy()
    {
        // With no enemy in range, the target is a point one unit along the root's forward
        // direction.
        Vector3 target = findNearPossibleTarget();
        target.y = 0;
        m_model.transform.LookAt(target);
        
        if (m_modelWeapon != null)
		{
			m_modelWeapon.transform.position = m_model.transform.position;
			m_modelWeapon.transform.rotation = m_model.transform.rotation;
			m_modelEffect.transform.position = m_model.transform.position;
			m_modelEffect.transform.rotation = m_model.transform.rotation;
		}
    }

    /// <summary>
    /// Picks the creature whose direction is at the smallest angle to the move input. It does not
    /// filter by state or distance, and it returns null for an empty list.
    /// </summary>
    public Mobile2 findNearEnemyForDirection()
    {
        Vector3 direction = GUIGame.instance.getMoveDir();//нормализованный вектор
        Vector3 diffVector;
        Vector3 diffVectorNorm;

        float minAngle = float.PositiveInfinity;
        float currentAngle;
        Mobile2 target = null;
        
        ArrayList listCreatures = RoundManager.instance.getCreatures();
        foreach (Mobile2 mob in listCreatures)
        {
            diffVector = mob.Position - Position;
            diffVectorNorm = diffVector.normalized;
            currentAngle = Mathf.Abs(Vector3.Angle(direction, diffVectorNorm));
            if (minAngle > currentAngle)
            {
                minAngle = currentAngle;
                target = mob;
            }
        }
        return target;
    }


    // Ищем ближайшего монстра рядом
	public Mobile2 findNearEnemy()
    {
        // Compares squared horizontal distances. For example, with m_AttackDistance 2 only
        // creatures within a squared distance of 4 count, and dead or finishing creatures are
        // skipped. It returns null if none qualify.
        float minSqDistance = float.PositiveInfinity;
        Mobile2 target = null;
        Vector3 diffPos;
        ArrayList listCreatures = RoundManager.instance.getCreatures();
        foreach (Mobile2 crc in listCreatures)
        {
            if(crc.getState() != MobileState.DEATH && crc.getState() != MobileState.FINALHIT){
                diffPos = crc.transform.position - transform.position;
                diffPos.y = 0.0f;
                float sqDistance = diffPos.sqrMagnitude;
                if (sqDistance < minSqDistance && sqDistance < m_AttackDistance * m_AttackDistance)
                {
                    minSqDistance = sqDistance;
                    target = crc;
                }
            }
        }

        return target;
    }

    // Поиск ближайшего монстра рядом. Если монстра нет, возвращаем вектор в направлении модельки
    Vector3 findNearPossibleTarget()
    {
        Mobile2 target = findNearEnemy();
        if (target != null)
        {
            return target.transform.position;
        }
        return transform.position + transform.forward;
    }

    public override bool isAttack()
    {
        // An active combo or a running fury attack both count as attacking.
        return ComboSystem.getInstance().comboActive || m_furyAttack;
    }

    // Ярость
    public int furyValue
	{
		get { return m_fury;	}
		set
		{
            // Example: at 95, adding 10 stores 100 and enables the fury button. The HUD is updated
            // on every set.
            m_fury = value;
			if (m_fury >= 100)
			{
				m_fury = 100;
				GUIGame.instance.setFuryButton(true);
			}
			GUIIndicators.instance.setFuryPercent(furyValue);
		}
	}
	
	public bool FuryAttack
	{
		get { return m_furyAttack;	}
	}

    /// <summary>
    /// The player cannot be damaged during a finishing blow or a fury attack.
    /// </summary>
    public override bool isVulnerable() { return !FinishHit && !FuryAttack; }

    public override float getSpeed()
    {
		// Any state other than the three move states gets m_Speed.
		float speed = m_Speed;
		switch (m_state)
		{
		case MobileState.MOVE:
            speed = m_Speed;
			break;
		case MobileState.MOVE_FAST:
            speed = m_speedWalkFast;
			break;
		case MobileState.RUN:
            speed = m_speedRun;
			break;
		default: break;
		}
        return speed;
    }

    /////
    IEnumerator BeginAnimEvents(string eventName, float waitTime, 
                                            Vector3 pos, 
                                            bool bNeedCheckDeath)
    {
        // After the delay, the named message is sent to this object's components, with no error if
        // none of them handles it.
        yield return new WaitForSeconds(waitTime);
        gameObject.SendMessage(eventName, SendMessageOptions.DontRequireReceiver);
    }


    void Die()
    {
		// Cancelling the pending OnHitAnimEnded stops it from setting the state to NONE during the
		// death clip.
		CancelInvoke("OnHitAnimEnded");
		m_Animator.animation.Stop();
        if (m_modelWeapon != null)
        {
            m_modelWeapon.animation.Stop();
            m_modelEffect.animation.Stop();
        }

        float timeAnim = m_Animator.PlayAnimState(AnimState.Death);
        // The game-over scene is loaded when the death clip ends.
        Invoke("playerDeathAnimEnd", timeAnim);
        GameManager.instance.Stats.OnPlayerDeath();
        GameManager.instance.saveGameDeathStat();

		m_soundSystem.PlayDeathVoice();
	}
	
	void playerDeathAnimEnd()
	{        
        Application.LoadLevel("MenuGameOver");
	}
	
	/// <summary>
	/// Returns 0 when dead or already in HIT, but the hit voice still plays in the HIT case. Light
	/// hits turn the player to face the attacker, while heavy hits widen the outline to 1.5×
	/// instead. OnHitAnimEnded is scheduled for the end of the hit clip.
	/// </summary>
	override public float playHitAnim(Mobile2 mob, HitAnim hitAnim)
    {
		if (m_state == MobileState.DEATH)
		{
			return 0;
		}

		float timeAnim = 0.0f;
		
		m_soundSystem.PlayOnHitVoice();
			
	    if (m_state != MobileState.HIT)
	    {
	        if (isAttack())
	        {
	            breakAttack();
	        }

			if (hitAnim != HitAnim.Heavy)
			{
				base.transform.LookAt(mob.transform.position);
				m_model.transform.LookAt(mob.transform.position);
			}
			else if (m_meshModelRenderer != null)
			{
				m_meshModelRenderer.material.SetColor("_OutlineColor", Color.white);
				m_meshModelRenderer.material.SetFloat("_Outline", m_prevWidthOutline * 1.5f);
				
				m_useOutline = true;
			}

            timeAnim = m_Animator.playHit(getHitAnimNum(hitAnim));
            setState(MobileState.HIT);
            Invoke("OnHitAnimEnded", timeAnim);
	    }
		return timeAnim;
    }
	
    /// <summary>
    /// Puts the model back on the root, returns to NONE, cross-fades to idle and restores the
    /// outline if a heavy hit changed it.
    /// </summary>
    override public void OnHitAnimEnded()
    {
        m_model.transform.position = base.transform.position;
    	setState(MobileState.NONE);

		m_Animator.animation.CrossFade(m_Animator.m_DefDescr.IdleName);
		
		if (m_meshModelRenderer != null && m_useOutline)
		{
			m_meshModelRenderer.material.SetColor("_OutlineColor", m_prevColorOutline);
			m_meshModelRenderer.material.SetFloat("_Outline", m_prevWidthOutline);
			
			m_useOutline = false;
		}
    }

	
	public void changeSkin(int _ID)
	{
		// Same-ID and unknown-ID calls do nothing.
		if (m_curSkinID == _ID) return;
	
		PlayerSkin skin = PlayerSkin.Get(_ID);
		if (skin == null) return;
		
		// The ID is stored before the EndLevel check, so it is remembered even when the model is
		// not swapped.
		m_curSkinID = _ID;
	
		if (RoundManager.instance.EndLevel) return;
	
		GameObject prefab = (GameObject)Resources.Load("Prefab/Demon/Skins/" + skin.Name, typeof(GameObject));
		GameObject newObj = (GameObject)Instantiate(prefab);


        Utils.CopyTransformsRecurse(m_model.transform, newObj.transform, Vector3.zero);
		
		newObj.transform.parent = transform;
		
		
		// The clip name and its time are captured before the old model is destroyed. A null or
		// empty name falls back to idle.
		string anim = m_Animator.m_curAnimName;
        if (anim == null || anim.Length == 0) anim = "idle";
		float time = 0;
		if (m_Animator.m_animation[anim] != null)
			time = m_Animator.m_animation[anim].time;		
					
        Destroy(m_model);
        m_model = newObj;
		// Lets assets that only the destroyed model used be freed.
		Resources.UnloadUnusedAssets();		

        // init rebinds the dummy nodes, the renderer and the animator to the new model. The old
        // clip then resumes at the same time, and Sample applies that pose this frame.
        init();
		
		m_Animator.m_curAnimName = anim;
		m_Animator.m_animation.Play(anim);
		m_Animator.m_animation[anim].enabled = true;
		m_Animator.m_animation[anim].time = time;
		m_Animator.m_animation.Sample();
	}

	public void changeWeapon(int _ID)
	{
		if (m_curWeaponID == _ID) return;
		
		PlayerWeapon weapon = PlayerWeapon.Get(_ID);
		if (weapon == null) return;
		
		m_curWeaponID = _ID;
		
		if (RoundManager.instance.EndLevel) return;
	
		GameObject prefab = (GameObject)Resources.Load("Prefab/Demon/Weapons/" + weapon.Name, typeof(GameObject));
		// m_modelWeapon must already exist, because its transform places the new weapon.
		GameObject newObj = (GameObject)Instantiate(prefab, m_modelWeapon.transform.position, m_modelWeapon.transform.rotation );
		
		Utils.CopyTransformsRecurse(m_modelWeapon.transform, newObj.transform, Vector3.zero);
		
		newObj.transform.parent = transform;
		
		string anim = m_Animator.m_curAnimName;
		if (anim == null) anim = "idle";
		float time = 0;
		if (m_modelWeapon.animation[anim] != null)
			time = m_modelWeapon.animation[anim].time;		
		
		Destroy(m_modelWeapon);
        m_modelWeapon = newObj;
		Resources.UnloadUnusedAssets();		
	    init();
					
		m_modelWeapon.animation.Play(anim);
		m_modelWeapon.animation[anim].enabled = true;
		m_modelWeapon.animation[anim].time = time;
		m_modelWeapon.animation.Sample();
		
		// The new weapon's SoundSystem has to be rebound after every swap.
		initSoundSystemWeapon();
	}

    // Прервать комбо, когда игрок нажимает по карте
    override public void breakAttack()
    {
        // Also disables the weapon hit and clears the combo, so the next input starts a fresh
        // chain.
        base.breakAttack();
        deactivateWeaponHit();
        ComboSystem.getInstance().Clear();
    }

    void initSoundSystemWeapon()
    {
        // The weapon prefab needs a SoundSystem component. Its sounds play through the player's
        // AudioSource.
        m_soundSystemWeapon = m_modelWeapon.GetComponent<SoundSystem>();
        m_soundSystemWeapon.m_AudioSource = m_soundSystem.m_AudioSource;
    }
}
