/*
 * Runs the hero's melee combos through a singleton that is created on first request and holds two
 * sets of three-hit combos. addButton either starts a combo from a randomly chosen set or queues
 * the next hit of the active combo when the matching button arrives in time. tick has to run every
 * frame while a combo is active. It keeps the player facing the enemy and poses every model by
 * setting the current clip's time from the seconds elapsed since m_beginTime, sampling, and then
 * disabling the clip, so the pose follows the combo timeline instead of normal playback. When the
 * last queued hit and its end window have passed, the end clip takes over and Clear then restores
 * idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComboSystem//боевка героя
{
    private static ComboSystem m_instance = null;

    /// <summary>
    /// True from the first accepted press until Clear; it chooses between the start and continue
    /// branches of addButton and gates tick.
    /// </summary>
    private bool m_comboActive;

    private List<UnitCombo> m_listCombo = new List<UnitCombo>();
    private List<UnitCombo> m_listCombo2 = new List<UnitCombo>();
    private UnitCombo m_currentCombo;
    /// <summary>
    /// Time.time at the start of the combo. getTimeout(i) is treated as the end of hit i measured
    /// from this moment.
    /// </summary>
    private float m_beginTime = -1;
    /// <summary>
    /// Index of the last hit queued by input; 0 once a combo starts.
    /// </summary>
    private int m_indexHitMax = -1;
    /// <summary>
    /// Index of the hit tick is currently showing; it never exceeds the number of queued hits.
    /// </summary>
    private int m_indexHitCur = -1;

    /// <summary>
    /// Clip names of the queued hits, in order; position i holds hit i.
    /// </summary>
    private List<string> m_listCurAttack = new List<string>();
    private List<float> m_listCurAttackTiming = new List<float>();

    private int m_prevIndex;
    /// <summary>
    /// Set once the last hit's window has expired, so that tick shows the end clip before Clear.
    /// </summary>
    private bool m_useEndAnim;
    public Mobile2 m_currentEnemy;

    public ComboSystem()
    {
        // Each combo chains three attacks, all bound to one button, with timings given as frame
        // counts multiplied by Utils.AnimTimeFrame.
        UnitCombo combo = new UnitCombo(new UnitAttack("attack0", "attack0_end", 14 * Utils.AnimTimeFrame, 10 * Utils.AnimTimeFrame, true, false, AttackEffect.Simple, HitAnim.Simple, false), ComboButtons.Right);
		combo.addAttackAndButton(new UnitAttack("attack0_1", "attack0_1_end", 8 * Utils.AnimTimeFrame, 14 * Utils.AnimTimeFrame, true, false, AttackEffect.Simple, HitAnim.Simple, false), ComboButtons.Right);
		combo.addAttackAndButton(new UnitAttack("attack0_1_2", "attack0_1_2_end", 28 * Utils.AnimTimeFrame, 4 * Utils.AnimTimeFrame, true, false, AttackEffect.Medium, HitAnim.Heavy, false), ComboButtons.Right);
		m_listCombo.Add(combo);                //первое нажатие мыши

		combo = new UnitCombo(new UnitAttack("attack3", "attack3_end", 10 * Utils.AnimTimeFrame, 19 * Utils.AnimTimeFrame, true, false, AttackEffect.Simple, HitAnim.Simple, false), ComboButtons.Left);
		combo.addAttackAndButton(new UnitAttack("attack3_4", "attack3_4_end", 18 * Utils.AnimTimeFrame, 13 * Utils.AnimTimeFrame, true, false, AttackEffect.Simple, HitAnim.Simple, true), ComboButtons.Left);
		combo.addAttackAndButton(new UnitAttack("attack3_4_5", "attack3_4_5_end", 37 * Utils.AnimTimeFrame, 4 * Utils.AnimTimeFrame, true, false, AttackEffect.Medium, HitAnim.Heavy, false), ComboButtons.Left);
		m_listCombo.Add(combo);
		
		// The second set, chosen instead of the first on roughly half of combo starts.
		combo = new UnitCombo(new UnitAttack("attack9", "attack9_end", 11 * Utils.AnimTimeFrame, 10 * Utils.AnimTimeFrame, true, false, AttackEffect.Simple, HitAnim.Simple, false), ComboButtons.Right);
		combo.addAttackAndButton(new UnitAttack("attack9_10", "attack9_10_end", 16 * Utils.AnimTimeFrame, 12 * Utils.AnimTimeFrame, true, false, AttackEffect.Simple, HitAnim.Simple, false), ComboButtons.Right);
		combo.addAttackAndButton(new UnitAttack("attack9_10_11", "attack9_10_11_end", 23 * Utils.AnimTimeFrame, 9 * Utils.AnimTimeFrame, true, false, AttackEffect.Medium, HitAnim.Heavy, false), ComboButtons.Right);
		m_listCombo2.Add(combo);

		combo = new UnitCombo(new UnitAttack("attack6", "attack6_end", 15 * Utils.AnimTimeFrame, 9 * Utils.AnimTimeFrame, true, false, AttackEffect.Simple, HitAnim.Simple, false), ComboButtons.Left);
		combo.addAttackAndButton(new UnitAttack("attack6_7", "attack6_7_end", 17 * Utils.AnimTimeFrame, 4 * Utils.AnimTimeFrame, true, false, AttackEffect.Simple, HitAnim.Simple, true), ComboButtons.Left);
		combo.addAttackAndButton(new UnitAttack("attack6_7_8", "attack6_7_8_end", 20 * Utils.AnimTimeFrame, 9 * Utils.AnimTimeFrame, true, false, AttackEffect.Medium, HitAnim.Heavy, false), ComboButtons.Left);
		m_listCombo2.Add(combo);
    }

    public static ComboSystem getInstance()
    {
        if (m_instance == null)
        {
            m_instance = new ComboSystem();
        }

        return m_instance;
    }

    public void addButton(ComboButtons button)
    {
        // Input is ignored while the player performs a finishing hit.
        if (Player.instance.FinishHit)
        {
            return;
        }

        if (!m_comboActive)
        {
            // The current target is kept unless it is dead, being finished, or more than 2 cells
            // away; in any of those cases the nearest enemy is taken instead.
            if (m_currentEnemy != null && m_currentEnemy.getState() != MobileState.DEATH && m_currentEnemy.getState()!= MobileState.FINALHIT)
            {
                float distance = Player.instance.PositionCell.GetDistance(m_currentEnemy.PositionCell);
                
                //find new enemy if current enemy loose them goal
                if (distance > 2.0f)
                {
                    m_currentEnemy = Player.instance.findNearEnemy();
                }
            }
            else
            {
                m_currentEnemy = Player.instance.findNearEnemy();
            }

            // An enemy that would die from a single hit gets a finishing move instead of a combo
            // when it is a boss, or when it is the last creature and the next enemy starts a new
            // wave.
            if (m_currentEnemy != null && m_currentEnemy.Hp <= Player.instance.m_damage)
            {
                if ((RoundManager.instance.getCreaturesCount() == 1 && WaveManager.instance.isNextEnemyStartWave()) || m_currentEnemy.m_isBoss)
                {
                    //добиваем там последнего или важного монстра 
                    m_currentEnemy.Hp = 0;
                    Player.instance.playFinishHit(m_currentEnemy);
                    return;
                }
            }

            List<UnitCombo> listCombo;

            // Random.value lies in [0, 1], so each set is chosen about half the time.
            if(UnityEngine.Random.value >= 0.5f)
            {
                listCombo = m_listCombo;
            }
            else
            {
                listCombo = m_listCombo2;
            }

            foreach (UnitCombo combo in listCombo)
            {
				//нажатие на мышь начало анимации
                if (combo.useButton(button, 0))
                {
                    // Starts a new timeline: the indices are reset to the first hit and its clip
                    // name is queued.
                    m_comboActive = true;
                    m_useEndAnim = false;
                    m_indexHitMax = 0;
                    m_indexHitCur = 0;
                    m_prevIndex = 0;
                    m_currentCombo = combo;
                    m_listCurAttack.Add(combo.getAttack(m_indexHitMax).getName());
                    m_beginTime = Time.time;

                    // Idle is started here, and tick then disables it every frame while the combo
                    // runs.
                    Player.instance.m_Animator.allModelPlay(Player.instance.m_Animator.m_DefDescr.IdleName);

                    Player.instance.activateAnimEvent(m_currentCombo.getAttack(m_indexHitMax).getName(), 0);

                    // Without movement input the nearest enemy is targeted; with input the player
                    // turns toward the pressed direction and picks an enemy in that direction.
                    if (GUIGame.instance.isPressMove() == false)
                    {
                        m_currentEnemy = Player.instance.findNearEnemy();
                    }
                    else
                    {
                        Player.instance.lookAtTarget(GUIGame.instance.getMoveDir() + Player.instance.Position);
                        m_currentEnemy = Player.instance.findNearEnemyForDirection();
                    }

                    Player.instance.setState(MobileState.ATTACK);
                }
            }
        }
        else
        {
            // Presses within two animation frames of the current hit's timeout are dropped.
            // Example: with a timeout of 0.5 s and frames of 1/30 s, a press after about 0.433 s
            // does nothing.
            if (Time.time > m_beginTime + m_currentCombo.getTimeout(m_indexHitCur) - 2 * Utils.AnimTimeFrame)
            {
                return;
            }

            // The press must match the button of the next attack in the chain. Its anim event is
            // delayed until the previous hit's timeout: with a timeout of 0.8 s and 0.5 s elapsed,
            // the event fires in 0.3 s.
            if (m_currentCombo.useButton(button, m_indexHitMax + 1))
            {
                m_indexHitMax++;
                m_listCurAttack.Add(m_currentCombo.getAttack(m_indexHitMax).getName());

                Player.instance.activateAnimEvent(m_currentCombo.getAttack(m_indexHitMax).getName(), m_currentCombo.getTimeout(m_indexHitMax - 1) - (Time.time - m_beginTime));
            }
        }
    }

    /// <summary>
    /// Returns null when no combo is running.
    /// </summary>
    public UnitAttack getCurrentAttack()
    {
        if (m_comboActive)
        {
            return m_currentCombo.getAttack(m_indexHitCur);
        }

        return null;
    }

    /// <summary>
    /// Always returns 0.
    /// </summary>
    public float tick()
    {
        if(m_comboActive)
        {
            if(m_currentEnemy != null && m_currentEnemy.getState() != MobileState.DEATH)
            {
                Player.instance.lookAtTarget(m_currentEnemy.Position);
            }

            // The combo finishes once the last queued hit is showing and its timeout plus end time
            // has passed. The first such check switches to the end clip, and a later one with the
            // end clip already active clears the combo.
            if (m_indexHitCur >= m_indexHitMax && m_beginTime + m_currentCombo.getTimeout(m_indexHitCur) + m_currentCombo.getTimeoutEnd(m_indexHitCur) < Time.time)
            {
                if (!m_useEndAnim)
                {
                    m_currentCombo.enableEndAnim = true;
                    m_useEndAnim = true;
                }
                else
                {
					// Only a combo that queued all three hits (index 2) is counted in the stats.
					if(m_indexHitMax == 2){
						GameManager.instance.Stats.OnCombo();
					}

                    Clear();
                    return 0.0f;
                }
            }

            // Idle is disabled so that only the combo clip contributes when the models are
            // sampled.
            Player.instance.m_Animator.GetComponent<Animation>()[Player.instance.m_Animator.m_DefDescr.IdleName].enabled = false;

            if (Player.instance.m_modelWeapon != null)
            {
                Player.instance.m_modelWeapon.animation[Player.instance.m_Animator.m_DefDescr.IdleName].enabled = false;
                Player.instance.m_modelEffect.animation[Player.instance.m_Animator.m_DefDescr.IdleName].enabled = false;
            }

            if (!m_useEndAnim)
            {
                // Maps the elapsed time to a hit index, clamped to the queued hits so that a hit
                // the player never pressed is not shown.
                m_indexHitCur = m_currentCombo.getIndex(Time.time - m_beginTime);

                if (m_indexHitCur >= m_listCurAttack.Count)
                {
                    m_indexHitCur = m_listCurAttack.Count - 1;
                }

                // When the shown hit changes and the previous attack has an end position set, the
                // player is notified that the attack animation ended.
                if (m_prevIndex != m_indexHitCur && m_currentCombo.getAttack(m_prevIndex).isSetEndPosition())
                {
                    Player.instance.OnAttackAnimEnded();
                }

                // Each frame the clip is enabled at full weight, placed at a time, sampled into
                // the pose, and disabled again, so the models hold that frame without advancing on
                // their own.
                Player.instance.m_Animator.GetComponent<Animation>()[m_listCurAttack[m_indexHitCur]].enabled = true;

                Player.instance.m_Animator.GetComponent<Animation>()[m_listCurAttack[m_indexHitCur]].weight = 1.0f;

                if (Player.instance.m_modelWeapon != null)
                {
                    Player.instance.m_modelWeapon.animation[m_listCurAttack[m_indexHitCur]].enabled = true;
                    Player.instance.m_modelWeapon.animation[m_listCurAttack[m_indexHitCur]].weight = 1.0f;

                    Player.instance.m_modelEffect.animation[m_listCurAttack[m_indexHitCur]].enabled = true;
                    Player.instance.m_modelEffect.animation[m_listCurAttack[m_indexHitCur]].weight = 1.0f;
                }

                // Later hits start where the previous one timed out: with a previous timeout of
                // 0.8 s and 1.0 s elapsed, the clip is posed 0.2 s in.
                if (m_indexHitCur > 0)
                {
                    Player.instance.m_Animator.GetComponent<Animation>()[m_listCurAttack[m_indexHitCur]].time = Time.time - m_beginTime - m_currentCombo.getTimeout(m_indexHitCur - 1);

                    if (Player.instance.m_modelWeapon != null)
                    {
                        Player.instance.m_modelWeapon.animation[m_listCurAttack[m_indexHitCur]].time = Time.time - m_beginTime - m_currentCombo.getTimeout(m_indexHitCur - 1);
                        Player.instance.m_modelEffect.animation[m_listCurAttack[m_indexHitCur]].time = Time.time - m_beginTime - m_currentCombo.getTimeout(m_indexHitCur - 1);
                    }
                }
                else
                {
                    Player.instance.m_Animator.GetComponent<Animation>()[m_listCurAttack[m_indexHitCur]].time = Time.time - m_beginTime;

                    if (Player.instance.m_modelWeapon != null)
                    {
                        Player.instance.m_modelWeapon.animation[m_listCurAttack[m_indexHitCur]].time = Time.time - m_beginTime;
                        Player.instance.m_modelEffect.animation[m_listCurAttack[m_indexHitCur]].time = Time.time - m_beginTime;
                    }
                }

                Player.instance.m_Animator.GetComponent<Animation>().Sample();
                Player.instance.m_Animator.GetComponent<Animation>()[m_listCurAttack[m_indexHitCur]].enabled = false;

                if (Player.instance.m_modelWeapon != null)
                {
                    Player.instance.m_modelWeapon.animation.Sample();
                    Player.instance.m_modelWeapon.animation[m_listCurAttack[m_indexHitCur]].enabled = false;
                    Player.instance.m_modelEffect.animation.Sample();
                    Player.instance.m_modelEffect.animation[m_listCurAttack[m_indexHitCur]].enabled = false;
                }

                m_prevIndex = m_indexHitCur;
            }
            else
            {
                // The end clip is posed at the time elapsed past the current hit's timeout.
                string attackEndName = m_currentCombo.getAttack(m_indexHitCur).getNameEnd();

                Player.instance.m_Animator.GetComponent<Animation>()[attackEndName].enabled = true;
                Player.instance.m_Animator.GetComponent<Animation>()[attackEndName].weight = 1.0f;

                if (Player.instance.m_modelWeapon != null)
                {
                    Player.instance.m_modelWeapon.animation[attackEndName].enabled = true;
                    Player.instance.m_modelWeapon.animation[attackEndName].weight = 1.0f;
                    Player.instance.m_modelEffect.animation[attackEndName].enabled = true;
                    Player.instance.m_modelEffect.animation[attackEndName].weight = 1.0f;
                }

                Player.instance.m_Animator.GetComponent<Animation>()[attackEndName].time = Time.time - m_beginTime - m_currentCombo.getTimeout(m_indexHitCur);

                Player.instance.m_Animator.GetComponent<Animation>().Sample();
                Player.instance.m_Animator.GetComponent<Animation>()[attackEndName].enabled = false;

                if (Player.instance.m_modelWeapon != null)
                {
                    Player.instance.m_modelWeapon.animation[attackEndName].time = Time.time - m_beginTime - m_currentCombo.getTimeout(m_indexHitCur);
                    Player.instance.m_modelWeapon.animation.Sample();
                    Player.instance.m_modelWeapon.animation[attackEndName].enabled = false;
                    Player.instance.m_modelEffect.animation[attackEndName].time = Time.time - m_beginTime - m_currentCombo.getTimeout(m_indexHitCur);
                    Player.instance.m_modelEffect.animation.Sample();
                    Player.instance.m_modelEffect.animation[attackEndName].enabled = false;
                }
            }
        }

        return 0.0f;
    }

    public int IndexHitCur
    {
        get { return m_indexHitCur; }
    }

    public int IndexHitMax
    {
        get { return m_indexHitMax; }
    }

    /// <summary>
    /// Number of hits queued in the running combo, and 0 after Clear.
    /// </summary>
    public int curAttackCount
    {
        get { return m_listCurAttack.Count; }
    }

    public bool comboActive
    {
        get { return m_comboActive; }
    }

    /// <summary>
    /// Ends the combo and re-enables idle and samples it on every model, so the character returns
    /// to the idle pose at once. The hit indices are not reset here; the next start resets them.
    /// </summary>
    public void Clear()
    {
        if (m_currentCombo != null)
        {
            m_currentCombo.enableEndAnim = false;
        }

        m_currentCombo = null;
        m_comboActive = false;
        m_listCurAttack.Clear();
        m_listCurAttackTiming.Clear();

		//turn off damage hand
        Player.instance.OnAttackAnimEnded();

        Player.instance.m_Animator.GetComponent<Animation>()[Player.instance.m_Animator.m_DefDescr.IdleName].enabled = true;
        Player.instance.m_Animator.GetComponent<Animation>().Sample();

        if (Player.instance.m_modelWeapon != null)
        {
            Player.instance.m_modelWeapon.animation[Player.instance.m_Animator.m_DefDescr.IdleName].enabled = true;
            Player.instance.m_modelWeapon.animation.Sample();
            Player.instance.m_modelEffect.animation[Player.instance.m_Animator.m_DefDescr.IdleName].enabled = true;
            Player.instance.m_modelEffect.animation.Sample();
        }
    }
}
