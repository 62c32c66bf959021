/*
 * Base for characters, player or enemy. Each frame, tick advances the weapon, recenters a square
 * hit area in the XZ plane and calls onDead if the body falls below y -200. setState sends "Die"
 * when the state first becomes DEATH. activateAnimEvent schedules trail effects and a hit window
 * by method name from the animator's event tables. Opening the window plays swing sounds and
 * registers damage, and checkWeaponHit answers only while it is open. breakAttack cancels those
 * scheduled calls, and playHitAnim sets HIT until OnHitAnimEnded restores NONE.
 */
using System;
using System.Collections;
using UnityEngine;

public class Mobile2 : MonoBehaviour
{
    #region public valiables

    public Animator m_Animator;

    /// <summary>
    /// In this class only setState writes it, so entering DEATH always passes through the "Die"
    /// message.
    /// </summary>
    protected MobileState m_state;
    /// <summary>
    /// True from eventAnimStartHit to eventAnimEndHit; checkWeaponHit reports nothing outside this
    /// window.
    /// </summary>
    protected bool m_enableWeaponHit;
    /// <summary>
    /// Set for Gun enemies each time a hit opens; nothing in this class clears it.
    /// </summary>
    protected bool m_shootEvent;

    // CharacterController
    public CharacterController m_Controller;
    public SoundSystem m_soundSystem;
    public SoundSystem m_soundSystemWeapon;
    public MobileType m_type;
    public GameObject m_model;
    /// <summary>
    /// Square of side four controller radii around the object, with x and y holding world x and z;
    /// radius 0.5 gives a 2 by 2 square starting 1 unit below each coordinate.
    /// </summary>
    public Rect m_rectHit; // Collider or Bounds
    public GameObject m_groundEffectPrefab; // Prefab for FX cooming out when moving

    // transform
    protected Transform m_transformPosition;
    protected Transform m_transformFootL;
    protected Transform m_transformFootR;
    public Transform m_FinishHitPosition;
    public Transform m_FinishHitPosition2;
    public Transform m_cameraTransform;

    // time effect
    protected float m_nextEffectStepR;
    protected float m_nextEffectStepL;
    protected bool m_isFinishHit;

    public GameObject m_effectStep;
    public GameObject m_effectFall;

    public WeaponType m_curWeaponType;
    public Weapon m_curWeapon;

    public EnemyType m_enemyType;
    public bool m_isBoss; // difference enemy and boss

    public GameObject m_modelWeapon; // weapon model
    public GameObject m_modelEffect; // effect weapon

    protected Vector3 m_targetPos; // объект в кторый мы целимся
    protected bool m_isAttack;

    public float m_AttackDistance = 1.5f; // дистанция на которую мы способны подойти к enemy
    /// <summary>
    /// The setter copies x and y into this held cell instead of storing the given value.
    /// </summary>
    protected CellID m_PositionCell = new CellID(0, 0);

    public float m_Speed= 3.0f;
    public int m_damage = 1;
    public int m_hp = 100;

    public CellID PositionCell
    {
        get
        {
            return m_PositionCell;
        }
        set
        {
            m_PositionCell.x = value.x;
            m_PositionCell.y = value.y;
        }
    }

    public Vector3 Position
    {
        get
        {
            return transform.position;
        }
    }

    public CharacterController Controller
    {
        get
        {
            return m_Controller;
        }
    }

    #endregion

    protected Vector3 m_tmpVector = new Vector3();
    protected Vector3 m_deltaCollision = new Vector3();

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        m_model = gameObject;
        init();
        m_soundSystem = GetComponent<SoundSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        tick();
    }

    /// <summary>
    /// Needs a CharacterController on this object and an Animator on m_model; subclasses may
    /// override it.
    /// </summary>
    protected virtual void init()
    {
        m_Controller = (CharacterController)gameObject.GetComponent(typeof(CharacterController));
        m_Animator = (Animator)m_model.GetComponent(typeof(Animator));

        // Offsetting by twice the radius, half the side, centers the rectangle on the object.
        float offs = m_Controller.radius * 2.0f;
        m_rectHit = new Rect(-offs, -offs, m_Controller.radius * 4.0f, m_Controller.radius * 4.0f);

        m_model.transform.parent = transform;

        // transforms
        m_transformFootL = Utils.FindNode(m_model.transform, "Dummy Shadow L");
        m_transformFootR = Utils.FindNode(m_model.transform, "Dummy Shadow R");
        m_cameraTransform = Utils.FindNode(m_model.transform, "CameraPoint001");
    }

    protected virtual void tick()
    {
        // Runs every frame, so m_curWeapon must be assigned before the first Update.
        m_curWeapon.tick();

        m_rectHit.x = transform.position.x - m_Controller.radius * 2.0f;
        m_rectHit.y = transform.position.z - m_Controller.radius * 2.0f;

        // Calls onDead on every frame while the body is below the limit; the base onDead does
        // nothing.
        if (transform.position.y < - 200.0f)
            onDead();
    }

    public virtual float getSpeed()
    {
        return m_Speed;
    }

    public virtual void setState(MobileState newState)
    {
        // Only a change into DEATH sends "Die"; setting DEATH again sends nothing, and without a
        // receiver the message is ignored.
        if (m_state != newState)
        {
            if (newState == MobileState.DEATH)
                gameObject.SendMessage("Die", null, SendMessageOptions.DontRequireReceiver);
        }

        m_state = newState;
    }

    public MobileState getState()
    {
        return m_state;
    }

    protected virtual bool isPossibleAttack()
    {
        return false;
    }

    void onMove()
    {
    }

    void onNone()
    {
    }

    void onAttack()
    {
    }

    void tickAttack()
    {
    }

    void tickMove()
    {
    }

    public Vector3 targetPos
    {
        get { return m_targetPos; }
    }

    #region Public methods

    public Transform TransformPosition
    {
        get
        {
            return m_transformPosition;
        }
    }

    public virtual bool isVulnerable()
    {
        // A creature under a finishing hit counts as not vulnerable.
        return !FinishHit;
    }

    public virtual bool isAttack()
    {
        return false;
    }

    public void activateWeaponHit()
    {
        // A player's foot attack swings with the body sound system; every other swing needs
        // m_soundSystemWeapon.
        if (m_type == MobileType.Player && ComboSystem.getInstance().getCurrentAttack() != null &&
            ComboSystem.getInstance().getCurrentAttack().isFootAttack())
        {
            m_soundSystem.PlayWeaponSwing();
        }
        else
        {
            m_soundSystemWeapon.PlayWeaponSwing();
        }

        if (UnityEngine.Random.value < 0.2f)
        m_soundSystem.PlayVoiceSwing();

        m_enableWeaponHit = true;

        bool breakAttack = false;
        HitAnim curHitAnim = HitAnim.Simple;

        // Non-boss enemies hit with Simple, non-breaking damage; bosses default to Medium and
        // breaking, and for the player the current combo attack decides both.
        if (m_isBoss)
        {
            curHitAnim = HitAnim.Medium;
            breakAttack = true;
        }

        if (m_type == MobileType.Player && ComboSystem.getInstance().getCurrentAttack() != null)
        {
            breakAttack = ComboSystem.getInstance().getCurrentAttack().isBreakAttack();
            curHitAnim = ComboSystem.getInstance().getCurrentAttack().getHitAnim();
        }

        if (m_enemyType == EnemyType.Gun)
            m_shootEvent = true;

        // create damage
        DamageSystem.instance.createDamage(this, m_damage, breakAttack, 1.0f, curHitAnim);
    }

    public void deactivateWeaponHit()
    {

        m_enableWeaponHit = false;
    }

    public bool checkWeaponHit(Mobile2 mob)
    {
        if (m_enableWeaponHit)
        {
            // The hit test itself is left to the current weapon.
            return m_curWeapon.checkWeaponHit(mob);
        }
        return false;
    }

    /// <summary>
    /// Undoes what activateAnimEvent scheduled: stops the animation, cancels the four named invokes
    /// and returns to NONE; the weapon's attack is stopped even when no attack was running.
    /// </summary>
    public virtual void breakAttack()
    {
        if (isAttack())
        {
            m_Animator.stopAll(m_Animator.m_curAnimName);
            // Stopping by name only affects coroutines started with the string form of
            // StartCoroutine.
            StopCoroutine("BeginAnimEvents");
            CancelInvoke("eventAnimStartEffect");
            CancelInvoke("eventAnimEndEffect");
            CancelInvoke("eventAnimStartHit");
            CancelInvoke("eventAnimEndHit");

            OnAttackAnimEnded();
        }

        m_curWeapon.stopAttack();
    }

    public virtual float playHitAnim(Mobile2 mob, HitAnim hitAnim)
    {
        float wait = 0.0f;

        // The hit voice plays with a 50 percent chance even when no new reaction starts.
        if (UnityEngine.Random.value < 0.5f)
        m_soundSystem.PlayOnHitVoice();

        // A character already in HIT keeps its current reaction, and the method returns 0.
        if (m_state != MobileState.HIT)
        {
            transform.LookAt(mob.transform.position);
            m_model.transform.LookAt(mob.transform.position);

            wait = m_Animator.playHit(getHitAnimNum(hitAnim));
            setState(MobileState.HIT);
            // OnHitAnimEnded runs by name after the animation length returned by playHit.
            Invoke("OnHitAnimEnded", wait);

            if (m_effectFall != null)
                if (hitAnim == HitAnim.Heavy)
                    Invoke("OnFallEffect", 12.0f * Utils.AnimTimeFrame);
        }

        return wait;
    }

    /// <summary>
    /// Maps Simple, Medium and Heavy to animation indices 0, 1 and 2; any other value falls back to
    /// 0.
    /// </summary>
    protected int getHitAnimNum(HitAnim hitAnim)
    {
        switch(hitAnim)
        {
            case HitAnim.Simple: return 0;
            case HitAnim.Medium: return 1;
            case HitAnim.Heavy: return 2;
        }
        return 0;
    }


    #endregion

    public bool FinishHit
    {
        get
        {
            return m_isFinishHit;
        }
        set
        {
            m_isFinishHit = value;
        }
    }

    public virtual void onDead()
	{
	}

    #region Turotial

    IEnumerator BeginAnimEvents(string eventName, float waitTime, bool bNeedCheckDeath)
    {
        // Waits, then calls the named method on this object's components by message.
        yield return new WaitForSeconds(waitTime);
        gameObject.SendMessage(eventName, null, SendMessageOptions.DontRequireReceiver);
    }

    #endregion

    public void OnFallEffect()
    {
        Instantiate(m_effectFall, Position, transform.rotation);
    }

    public void OnAttackAnimEnded()
    {
        // Snaps the model back onto the root position before the state returns to NONE.
        m_model.transform.position = transform.position;

        setState(MobileState.NONE);
    }

    public virtual void OnHitAnimEnded()
    {
        m_model.transform.position = transform.position;

        // DEATH and FINALHIT survive the end of a hit reaction; any other state goes back to NONE.
        if (getState() != MobileState.DEATH && getState() != MobileState.FINALHIT)
            setState(MobileState.NONE);

        m_Animator.animation.CrossFade(m_Animator.m_DefDescr.IdleName);
    }

    public void activateAnimEvent(string animName, float deltaTime)
    {
        EventEx temp;

        // TryGetValue sets temp to null for an animation with no entry, so nothing is scheduled
        // from that table.
        m_Animator.m_DefDescr.dicAnimEvent.TryGetValue(animName, out temp);

        if (temp != null)
            foreach (AnimEvent ae in temp.trailEvents)
            {
                // Times are relative to now: deltaTime 0.1 with an event from 0.3 to 0.5 shows the
                // trail from 0.4 to 0.6 seconds.
                Invoke("eventAnimStartEffect", deltaTime + ae.startTime);
                Invoke("eventAnimEndEffect", deltaTime + ae.endTime);
            }

        // The same temp is reused for the hit table, which opens and closes the damage window.
        m_Animator.m_DefDescr.dicAnimEventHit.TryGetValue(animName, out temp);

        if (temp != null)
            foreach (AnimEvent ae in temp.trailEvents)
            {
                Invoke("eventAnimStartHit", deltaTime + ae.startTime);
                Invoke("eventAnimEndHit", deltaTime + ae.endTime);
            }
    }

    public void animStartEffect()
    {
        m_curWeapon.createTrailWeaponEffect();
    }

    public void animEndEffect()
    {
        m_curWeapon.destroyTrailWeaponEffect();
    }

    /// <summary>
    /// These wrappers are invoked by name from activateAnimEvent and cancelled by name in
    /// breakAttack, so their names must match those strings.
    /// </summary>
    void eventAnimStartEffect()
    {
        animStartEffect();
    }

    void eventAnimEndEffect()
    {
        animEndEffect();
    }

    void eventAnimStartHit()
    {
        activateWeaponHit();
    }

    void eventAnimEndHit()
    {
        deactivateWeaponHit();
    }

    public int Hp
    {
        get
        {
            return m_hp;
        }
        set
        {
            // Negative values are clamped to 0, so setting -5 stores 0, and for the player the
            // clamped value goes to the life indicator.
            m_hp = value;

            if (m_hp < 0)
                m_hp = 0;

            if (m_type == MobileType.Player)
                GUIIndicators.instance.setLifePercent(Hp);
        }
    }
}
