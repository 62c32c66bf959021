/*
 * Plays the character's clips on the body model and, when a weapon model exists, on the weapon and
 * effect models in lockstep. Init must be called before Unity runs Start or Update, because both
 * read m_owner, which only Init assigns. Init prepares the default descriptor, may switch its
 * names to the "th_" set, and configures the death clip. Each Update measures how far the owner
 * moved since the previous frame and cross-fades to idle or a walk clip, unless the owner is
 * attacking or in a non-movement state. PlayAnimState and playHit start one-shot clips and return
 * their length in seconds, and attack clips schedule Invoke callbacks that forward trail and
 * weapon-hit timings to the owner.
 */
using UnityEngine;
using System;

[AddComponentMenu("Scripts/Common/Animator")]
public class Animator : MonoBehaviour
{
    /// <summary>
    /// Fallback descriptor used whenever RebuildAnimator has left m_CurDescr null.
    /// initTwoHandsRegime rewrites its name arrays in place, and its event dictionaries are the
    /// ones consulted for attack events even when an override descriptor is active.
    /// </summary>
    public AnimDescr m_DefDescr = new AnimDescr("idle", 1.0f, "walk", 1.0f, "attack", 1.0f, "Ready", 1.0f, "hit", 1.0f);
    public string m_DeathAnimName = "death";
    public float m_DeathAnimSpeed = 1.0f;
    /// <summary>
    /// Name of the clip most recently requested by any play path; the Hit case writes it even when
    /// that clip does not exist on the model.
    /// </summary>
    public string m_curAnimName;
    /// <summary>
    /// Override descriptor installed by RebuildAnimator; null means m_DefDescr is used.
    /// </summary>
    private AnimDescr m_CurDescr;
    /// <summary>
    /// Owner position at the end of the previous Update, the base for the per-frame speed
    /// measurement.
    /// </summary>
    private Vector3 m_PrevPos;
    public bool m_TwoHandsRegime;
    private Mobile2 m_owner;

    /// <summary>
    /// Units are distance squared per second squared. It is refreshed only on frames where Update
    /// measures movement, so it keeps its old value while the owner attacks.
    /// </summary>
    private float m_fSqSpeed;    // squared speed
	
   public Animation m_animation;
    /// <summary>
    /// Chooses which WalkNames entry Update plays while moving; the default MOVE maps to index 0.
    /// </summary>
    private MobileState walkMode = MobileState.MOVE;

    void Start()
    {
        // Seeds the previous position so that the first Update measures real movement rather than
        // the distance from the origin.
        m_PrevPos = m_owner.transform.position;
    }

    public void Init(Mobile2 owner)
    {
        // The owner and its model must already exist; every other method dereferences m_owner and
        // m_animation.
        m_owner = owner;
         m_animation = owner.m_model.animation;

        // In two-hands mode the 0 or 1 returned by initTwoHandsRegime is passed on with the owner
        // type; otherwise 0 is passed.
        if (m_TwoHandsRegime == true){
            m_DefDescr.initEvents(m_owner.m_type, initTwoHandsRegime());
        }else{
            m_DefDescr.initEvents(m_owner.m_type, 0);
        }
        m_DefDescr.Init(m_animation);

        // The effect model is handled together with the weapon model here and in every broadcast
        // helper, so the two are expected to exist together.
        if (m_owner.m_modelWeapon != null)
        {
            m_DefDescr.Init(m_owner.m_modelWeapon.animation);
            m_DefDescr.Init(m_owner.m_modelEffect.animation);
        }

        // Layer 1 gives the death clip priority over idle and walk on layer 0, and ClampForever
        // holds its last frame once it ends.
        AnimationState state = m_animation[m_DeathAnimName];

        if (null != state)
        {
            state.layer = 1;
            state.wrapMode = WrapMode.ClampForever;
            state.speed = m_DeathAnimSpeed;
            state.weight = 1.0f;
        }
    }

    public void setWalkMode(MobileState state)
    {
        walkMode = state;
    }

    /// <summary>
    /// Random.Range with integer bounds excludes the maximum, so n is 0 or 1 with equal odds. On 1,
    /// every walk, attack, idle and hit name gains the "th_" prefix in place, for example "walk"
    /// becomes "th_walk". Each call that rolls 1 adds another prefix, and only Init calls it.
    /// </summary>
    int initTwoHandsRegime(){
        int n = UnityEngine.Random.Range(0,2);
        if (n == 1){
            for(int i=0;i<m_DefDescr.WalkNames.Length;i++){
                m_DefDescr.WalkNames[i] = "th_" + m_DefDescr.WalkNames[i];
            }
            for(int i=0;i<m_DefDescr.AttackNames.Length;i++){
                m_DefDescr.AttackNames[i] = "th_" + m_DefDescr.AttackNames[i];
            }
            m_DefDescr.IdleName = "th_" + m_DefDescr.IdleName;
            for(int i=0;i<m_DefDescr.HitNames.Length;i++){
                m_DefDescr.HitNames[i] = "th_" + m_DefDescr.HitNames[i];
            }
        }
        return n;        
    }

    /// <summary>
    /// Compare the result against squared thresholds; Update treats anything below 0.01 as standing
    /// still.
    /// </summary>
    public float getSqSpeed()   // how fast our character moves
    {
        return m_fSqSpeed;
    }	

    void Update()
    {
        // Attacks own the clip while they run, so locomotion does not override them.
        if (!m_owner.isAttack())
        {
            if (m_owner.getState() == MobileState.NONE || m_owner.getState() == MobileState.MOVE
                       || m_owner.getState() == MobileState.MOVE_FAST || m_owner.getState() == MobileState.RUN)
            {
                AnimDescr curDescr = m_CurDescr != null ? m_CurDescr : m_DefDescr;

                // Squared displacement divided by squared frame time gives squared velocity
                // without a square root. Example: 0.05 units moved in 0.02 s gives 0.0025 / 0.0004
                // = 6.25, which is 2.5 units per second.
                m_fSqSpeed = (m_owner.transform.position - m_PrevPos).sqrMagnitude / (Time.deltaTime * Time.deltaTime);
                // The 0.01 threshold equals a speed of 0.1 units per second.
                if (m_fSqSpeed < 0.01f)    // стояние
                {
                    m_curAnimName = curDescr.IdleName;

                    allModelCrossFade(curDescr.IdleName, 0.3f);
                }
                else
                {
                    int index = 0;

                    // Modes other than the three listed fall back to index 0, and RUN requires
                    // WalkNames to hold at least three entries.
                    switch(walkMode){
                        case MobileState.MOVE: index = 0; break;
                        case MobileState.MOVE_FAST: index = 1; break;
                        case MobileState.RUN: index = 2; break;
                        default: break;
                    }

                    m_curAnimName = curDescr.WalkNames[index];

                    allModelCrossFade(m_curAnimName, 0.3f);
                }
            }
        }

        // Updated on every frame, attacking or not, so the first measurement after an attack
        // covers a single frame.
        m_PrevPos = m_owner.transform.position;
    }
	
   /* 
     * название анимации  + длительность
     */
    public float PlayAnimState(AnimState _State)
    {
        // Cross-fades by default.
        return PlayAnimState(_State, true);
    }

    /// <summary>
    /// Returns the clip's duration in seconds, or 0 when the model lacks the clip, so that callers
    /// can time the next state.
    /// </summary>
    public float PlayAnimState(AnimState _State, bool useCrossFade)
    {
        AnimDescr curDescr = m_CurDescr != null ? m_CurDescr : m_DefDescr;

        switch (_State)
        {
            case AnimState.Death:
                AnimationState state = m_animation[m_DeathAnimName];

                if(state != null)
                {
                    allModelPlay(m_DeathAnimName);
                }

                // The length is the clip length multiplied by m_DeathAnimSpeed; a 2 s clip at
                // speed 1 gives 2.
                float length = (state != null)? state.clip.length * m_DeathAnimSpeed : 0.0f;
                m_curAnimName = m_DeathAnimName;
                return length;

            case AnimState.FinishHit:
                m_curAnimName = "finish";
                AnimationState finishHitState = m_animation[m_curAnimName];

                if (finishHitState != null)
                {
                    // The "finish" clip is put on layer 1 on every model so it overrides
                    // locomotion, then played on all models.
                    finishHitState.wrapMode = WrapMode.Default;
                    finishHitState.layer = 1;

                    if (m_owner.m_modelWeapon != null)
                    {
                        finishHitState = m_owner.m_modelWeapon.animation[m_curAnimName];
                        finishHitState.wrapMode = WrapMode.Default;
                        finishHitState.layer = 1;

                        finishHitState = m_owner.m_modelEffect.animation[m_curAnimName];
                        finishHitState.wrapMode = WrapMode.Default;
                        finishHitState.layer = 1;
                    }
                    allModelPlay(m_curAnimName);
                }

                // When a weapon model exists, finishHitState has been reassigned, so this length
                // comes from the effect model's clip rather than the body's.
                float finishHitStateTime = (finishHitState != null) ? finishHitState.clip.length * m_DeathAnimSpeed : 0.0f;
                return finishHitStateTime;
            case AnimState.FinishHit2:
                // Same setup as FinishHit, using the "finish2" clip.
                m_curAnimName = "finish2";
                
                AnimationState finishHit2State = m_animation[m_curAnimName];
				
                if (finishHit2State != null)
                {
                    finishHit2State.wrapMode = WrapMode.Default;
                    finishHit2State.layer = 1;

                    if (m_owner.m_modelWeapon != null)
                    {
                        finishHit2State = m_owner.m_modelWeapon.animation[m_curAnimName];
                        finishHit2State.wrapMode = WrapMode.Default;
                        finishHit2State.layer = 1;

                        finishHit2State = m_owner.m_modelEffect.animation[m_curAnimName];
                        finishHit2State.wrapMode = WrapMode.Default;
                        finishHit2State.layer = 1;
                    }
                    allModelPlay(m_curAnimName);
                }

                float finishHit2StateTime = (finishHit2State != null) ? finishHit2State.clip.length * m_DeathAnimSpeed : 0.0f;
                return finishHit2StateTime;
            // Fury leaves the layer unchanged and returns the raw clip length, while the name is
            // recorded even if the clip is missing.
            case AnimState.Fury:
                AnimationState furyState = m_animation["attack_fury"];

                if (furyState != null)
                {
                    furyState.wrapMode = WrapMode.Default;
                    allModelPlay("attack_fury");
                }

                float furyStateTime = (furyState != null) ? furyState.clip.length * 1.0f : 0.0f;
                m_curAnimName = "attack_fury";
                return furyStateTime;

            case AnimState.Hit:
                
                // Picks any hit clip uniformly, because the integer Random.Range excludes the
                // upper bound.
                int hitIndex = UnityEngine.Random.Range(0, curDescr.HitNames.Length);
                AnimationState hitState = m_animation[curDescr.HitNames[hitIndex]];

                if (hitState != null)
                {
                    if (useCrossFade)
                    {
                        allModelCrossFade(curDescr.HitNames[hitIndex], 0.1f);
                    }
                    else
                    {
                        allModelPlay(curDescr.HitNames[hitIndex]);
                    }
                }

                m_curAnimName = curDescr.HitNames[hitIndex];

                // The duration is divided by the clip's speed factor: a 1.2 s clip at speed 2
                // reports 0.6 s.
                return (hitState != null) ? hitState.clip.length / curDescr.HitSpeeds[hitIndex] : 0.0f;
            case AnimState.Attack:
                
                int attackIndex = UnityEngine.Random.Range(0, curDescr.AttackNames.Length);
                AnimationState attackState = m_animation[curDescr.AttackNames[attackIndex]];

                if (attackState != null)
                {
                    if (useCrossFade)
                    {
                        allModelCrossFade(curDescr.AttackNames[attackIndex], 0.2f);
                    }
                    else
                    {
                        allModelPlay(curDescr.AttackNames[attackIndex]);
                    }

                    EventEx _AnimEvent;

                    // Events are looked up in m_DefDescr's dictionary using the current
                    // descriptor's clip name.
                    m_DefDescr.dicAnimEvent.TryGetValue(curDescr.AttackNames[attackIndex], out _AnimEvent);

                    if (_AnimEvent != null)
                    {
                        // Each trail event schedules its start and end callbacks by method name,
                        // with times in seconds from now. stopAttackEvent cancels these callbacks.
                        foreach (AnimEvent e in _AnimEvent.trailEvents)
                        {
                            Invoke("eventAnimStartEffect", e.startTime);
                            Invoke("eventAnimEndEffect", e.endTime);
                        }
                    }

                    // The weapon-hit window is scheduled the same way from the second dictionary.
                    m_DefDescr.dicAnimEventHit.TryGetValue(curDescr.AttackNames[attackIndex], out _AnimEvent);

                    if (_AnimEvent != null)
                    {
                        foreach (AnimEvent e in _AnimEvent.trailEvents)
                        {
                            Invoke("eventAnimStartHit", e.startTime);
                            Invoke("eventAnimEndHit", e.endTime);
                        }
                    }

                    // Unlike Hit, the name only changes when the clip exists.
                    m_curAnimName = curDescr.AttackNames[attackIndex];
                }

                return (attackState != null) ? attackState.clip.length / curDescr.AttackSpeeds[attackIndex] : 0.0f;
            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Plays a chosen hit from m_DefDescr even if an override descriptor is active. An index past
    /// the end is clamped to the last entry, for example 5 with three names gives 2. The returned
    /// length is the raw clip length, not divided by a speed factor.
    /// </summary>
    public float playHit(int num, bool useCrossFade = true)
    {
        int hitIndex = num;

        if (num >= m_DefDescr.HitNames.Length)
        {
            hitIndex = m_DefDescr.HitNames.Length - 1;
        }

        AnimationState hitState = m_animation[m_DefDescr.HitNames[hitIndex]];

        if (hitState != null)
        {
            if (useCrossFade)
            {
                allModelCrossFade(m_DefDescr.HitNames[hitIndex], 0.1f);
            }
            else
            {
                allModelPlay(m_DefDescr.HitNames[hitIndex]);
            }
        }

        m_curAnimName = m_DefDescr.HitNames[hitIndex];

        return (hitState != null) ? hitState.clip.length : 0.0f;
    }

    /// <summary>
    /// These four methods are reached only through the Invoke calls in the Attack case.
    /// </summary>
    void eventAnimStartEffect()
    {
        m_owner.animStartEffect();
    }

    void eventAnimEndEffect()
    {
        m_owner.animEndEffect();
    }

    void eventAnimStartHit()
    {
        m_owner.activateWeaponHit();
    }

    void eventAnimEndHit()
    {
        m_owner.deactivateWeaponHit();
    }

    /// <summary>
    /// Passing null goes back to m_DefDescr; a non-null descriptor is initialised against the body
    /// Animation before use.
    /// </summary>
    public void RebuildAnimator(AnimDescr _DefDescr)
    {
        m_CurDescr = _DefDescr;

        if(m_CurDescr != null)
        {
            m_CurDescr.Init(m_animation);
        }
    }

    /// <summary>
    /// Sends the same cross-fade to every model so that the body, the weapon and the effect stay on
    /// the same clip and timing.
    /// </summary>
    public void allModelCrossFade(string name, float delta)
    {
        m_animation.CrossFade(name, delta);

        if (m_owner.m_modelWeapon != null)
        {
            m_owner.m_modelWeapon.animation.CrossFade(name, delta);
            m_owner.m_modelEffect.animation.CrossFade(name, delta);
        }
    }

    public void allModelPlay(string name)
    {
        m_animation.Play(name);

        if (m_owner.m_modelWeapon != null)
        {
            m_owner.m_modelWeapon.animation.Play(name);
            m_owner.m_modelEffect.animation.Play(name);
        }
    }

    public void stopAll(string name)
    {
        m_animation.Stop(name);

        if (m_owner.m_modelWeapon != null)
        {
            m_owner.m_modelWeapon.animation.Stop(name);
            m_owner.m_modelEffect.animation.Stop(name);
        }
    }

    /// <summary>
    /// Cancels every pending attack callback, so that an interrupted attack does not open the hit
    /// window or start effects later.
    /// </summary>
    public void stopAttackEvent()
    {
        CancelInvoke("eventAnimStartEffect");
        CancelInvoke("eventAnimEndEffect");
        CancelInvoke("eventAnimStartHit");
        CancelInvoke("eventAnimEndHit");
    }
}
