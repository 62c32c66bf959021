/*
 * Runs a creature's death when its object receives a "Die" message, as Mobile2.setState sends on
 * entering DEATH. A finishing hit takes a delayed path. Die poses the creature at a fixed kill
 * point, throws its weapon and starts the death animation. Update then waits delta_destroy
 * seconds, spawns destroy effects just before the deadline, may drop a bonus and removes
 * everything. Otherwise Die swaps in the deadReplacement prefab at once, tints it, hurls it and
 * the weapon away from the player and destroys this object. m_playAnim, time_destroy, m_Effect and
 * m_objWeapon carry state from Die to Update.
 */
using UnityEngine;

public class DieManager : MonoBehaviour
{
    /// <summary>
    /// Prefab spawned in place of the creature on a normal death; when it is unassigned, that path
    /// only reports the death and destroys this object, with no corpse or thrown weapon.
    /// </summary>
    public GameObject deadReplacement;
    float time_destroy;
    /// <summary>
    /// Seconds from a finishing death to removal; with Die at Time.time 10, effects spawn at 17.7
    /// and the creature is removed at 18.
    /// </summary>
    float delta_destroy = 8.0f;
    /// <summary>
    /// Latches after the destroy effects spawn so Update creates them only once.
    /// </summary>
    bool m_Effect;
    Creature m_live;
    /// <summary>
    /// Static scratch vector shared by every instance; Update reads it only right after writing it.
    /// </summary>
    static Vector3 m_tmpVec;

    /// <summary>
    /// Thrown weapon copy, kept so Update can destroy it together with the creature after a
    /// finishing death.
    /// </summary>
    GameObject m_objWeapon;
    /// <summary>
    /// Set only by the finishing-hit path; until then Update returns at once.
    /// </summary>
    bool m_playAnim;

    /// <summary>
    /// Runs through Invoke by name two seconds into the death animation, so the method name must
    /// match that string; it needs a SoundSystem on the creature's object.
    /// </summary>
    void playDeadSound()
    {
        SoundSystem ss = m_live.GetComponent<SoundSystem>();
        ss.PlayDeathVoice();
    }

    void Die()
    {
        GameObject DeathCreature = null;

        // выбираем оружие
        Transform trWeapon = null;
        // Maps the current weapon type to the model node holding it; other types leave trWeapon
        // null, so createWeaponObject returns null and no weapon is thrown.
        switch (m_live.m_curWeaponType)
        {
            case WeaponType.Alebarda:
                trWeapon = Utils.FindNode(m_live.m_model.transform, "Alebarda");
                break;
            case WeaponType.Axe:
                trWeapon = Utils.FindNode(m_live.m_model.transform, "Axe");
                break;
            case WeaponType.Gun:
                trWeapon = Utils.FindNode(m_live.m_model.transform, "Gun");
                break;
            case WeaponType.Mace:
                trWeapon = Utils.FindNode(m_live.m_model.transform, "Mace");
                break;
            case WeaponType.Staff:
                trWeapon = Utils.FindNode(m_live.m_model.transform, "Staff");
                break;
            case WeaponType.Sword:
                trWeapon = Utils.FindNode(m_live.m_model.transform, "Sword");
                break;
            case WeaponType.Pitchfork:
                trWeapon = Utils.FindNode(m_live.m_model.transform, "Pitchfork");
                break;
        }

        // late created weapon object
        m_objWeapon = null;
        if (m_live.FinishHit)
        {
            // A creature already in DYING gets no second pose, timer or animation.
            if (m_live.getState() == MobileState.DYING)
                return;

            m_playAnim = true;
            time_destroy = Time.time + delta_destroy;

            Vector3 ppos;

            // A boss goes to the round's fixed boss kill point and takes its rotation; any other
            // creature goes to the player's finishing position and faces the player.
            if (m_live.m_isBoss)
                ppos = RoundManager.instance.KillBossPosBoss.position;
            else
                ppos = Player.instance.m_FinishHitPosition.position;

            gameObject.transform.position = ppos;
            m_live.m_model.transform.position = ppos;

            if (m_live.m_isBoss)
            {
                gameObject.transform.rotation = RoundManager.instance.KillBossPosBoss.rotation;
                m_live.m_model.transform.rotation = RoundManager.instance.KillBossPosBoss.rotation;
            }
            else
            {
                gameObject.transform.LookAt(Player.instance.transform.position);
                m_live.m_model.transform.LookAt(Player.instance.transform.position);
            }

            // This is the same transform as gameObject.transform above, so for a boss it turns the
            // root to face the player while the model keeps the kill point rotation.
            transform.position = ppos;
            transform.LookAt(Player.instance.transform.position);

            Player.instance.lookAtTarget(ppos);

            // m_live sits on this object (see Start), so this repeats the placement on the same
            // transform.
            m_live.transform.position = ppos;
            m_live.transform.LookAt(Player.instance.transform.position);
            m_objWeapon = createWeaponObject(trWeapon);

            // Cancels any running attack animation and its scheduled hit events before the death
            // animation takes over.
            m_live.breakAttack();
            m_live.m_Animator.PlayAnimState(AnimState.Death);
            Invoke("playDeadSound", 2.0f);
        }
        else
        {
            if (deadReplacement)
            {
                DeathCreature = (GameObject)Instantiate(deadReplacement, transform.position, transform.rotation);
                Vector3 velocity = Vector3.zero;
                // Velocity for the copied pose comes from a Rigidbody if there is one, else from
                // the CharacterController, which must then exist.
                if (rigidbody)
                {
                    velocity = rigidbody.velocity;
                }
                else
                {
                    CharacterController cc = GetComponent<CharacterController>();
                    velocity = cc.velocity;
                }

                Utils.CopyTransformsRecurse(transform, DeathCreature.transform, velocity);
                DeathCreature.transform.parent = RoundManager.instance.m_gameLevel.transform;

                Transform tr = null;

                // Finds the body mesh to tint by enemy type; a Warrior tries the small knight node
                // and then the big one, and unlisted types skip tinting.
                switch (m_live.m_enemyType)
                {
                    case EnemyType.Peasant:
                        tr = Utils.FindNode(DeathCreature.transform, "peasant male");
                        break;
                    case EnemyType.Warrior:
                        {
                            tr = Utils.FindNode(DeathCreature.transform, "Knight Small");
                            if (tr == null)
                                tr = Utils.FindNode(DeathCreature.transform, "Knight Big");
                        } break;
                    case EnemyType.Gun:
                        tr = Utils.FindNode(DeathCreature.transform, "peasant male gun");
                        break;
                    case EnemyType.Female:
                        tr = Utils.FindNode(DeathCreature.transform, "peasant female");
                        break;
                    default:
                        break;
                }

                if (tr != null)
                {
                    SkinnedMeshRenderer m = tr.gameObject.GetComponent<SkinnedMeshRenderer>();
                    if (m != null)
                    {
                        // Reading material gives this renderer its own material instance, so only
                        // this corpse takes the outfit color.
                        m.material.color = m_live.colorOutfit;
                    }
                }
            }

            if (deadReplacement)
            {
                // play sound
                DieCreature t = DeathCreature.GetComponent<DieCreature>();
                t.Init();
                t.m_useWeapon = m_live.m_curWeaponType;
                if (t.SoundSystem != null)
                    t.SoundSystem.PlayDeathVoice();

                // Hides the original at once, because Destroy at the end of Die only takes effect
                // after the frame.
                Utils.ActivateHierarchy(gameObject, false);
                // The push leads away from the player and upward: a corpse 3 units ahead on x at
                // the player's height gives (3,1,0), normalized to about (0.95,0.32,0), times 200
                // about (190,63,0).
                Vector3 forceVector = DeathCreature.transform.position - Player.instance.Position;
                forceVector.y += 1.0f;
                forceVector.Normalize();
                forceVector *= 200.0f;

                m_objWeapon = createWeaponObject(trWeapon);
                if (m_objWeapon != null)
                    t.addWeapon(m_objWeapon);

                DeathCreature.rigidbody.AddForce(forceVector, ForceMode.Impulse);

                Destroy(m_live.m_model);
            }

            // The round is told of the death before this object is destroyed, with or without a
            // replacement.
            RoundManager.instance.deathCreature(m_live);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Clones a weapon node as a free physics object under the game level, hides the original and
    /// tosses the clone away from the player; returns null when tWeapon is null.
    /// </summary>
    public GameObject createWeaponObject(Transform tWeapon)
    {
        GameObject goW = null;
        if (tWeapon != null)
        {
            goW = (GameObject)Instantiate(tWeapon.gameObject);
            goW.GetComponent<MeshRenderer>().enabled = true;
            goW.AddComponent<Rigidbody>();
            goW.layer = 11;

            goW.transform.parent = RoundManager.instance.m_gameLevel.transform;
            Utils.ActivateHierarchy(tWeapon.gameObject, false);
            // Added after the Rigidbody; a newly added BoxCollider fits the mesh bounds, which are
            // then widened, so for example 0.1 by 1.2 becomes 0.2 by 1.24.
            BoxCollider bc = goW.AddComponent<BoxCollider>();
            Vector3 v = bc.size;
            v.y += 0.04f;
            v.x *= 2.0f;

            bc.size = v;
            // World pose is set after reparenting so the clone appears exactly where the held
            // weapon was.
            goW.transform.position = tWeapon.position;
            goW.transform.rotation = tWeapon.rotation;

            // Same direction rule as the corpse push, but after the division by 100 the impulse
            // has magnitude 2.
            Vector3 forceVector = tWeapon.position - Player.instance.Position;
            forceVector.y += 1.0f;
            forceVector.Normalize();
            forceVector *= 200.0f;

            if (goW != null)
                goW.rigidbody.AddForce(forceVector / 100.0f, ForceMode.Impulse);
        }

        return goW;
    }

    void Start()
    {
        // Die and Update both depend on m_live set here.
        m_live = gameObject.GetComponent<Creature>();
    }

    void Update()
    {
        // Only a started finishing death goes further; a DYING state also halts the timer.
        if (m_live.getState() == MobileState.DYING || !m_playAnim)
            return;

        if (m_live.FinishHit)
        {
            // Effects spawn once, 0.3 seconds before the deadline, 0.2 above the creature's
            // position transform.
            if (!m_Effect && Time.time >= time_destroy - 0.3f)
            {
                m_Effect = true;
                Object p = Resources.Load("Prefab/Effects/Destroy", typeof(GameObject));
                GameObject go = (GameObject)Instantiate(p);
                Vector3 v = new Vector3(m_live.TransformPosition.position.x, m_live.TransformPosition.position.y + 0.2f, m_live.TransformPosition.position.z);
                go.transform.position = v;

                p = Resources.Load("Prefab/Effects/Destroy Soul", typeof(GameObject));
                go = (GameObject)Instantiate(p);
                v = new Vector3(m_live.TransformPosition.position.x, m_live.TransformPosition.position.y + 0.2f, m_live.TransformPosition.position.z);
                go.transform.position = v;
            }

            if (Time.time >= time_destroy)
            {
                // The bonus is turned to face the player and, with a 50 percent chance, dropped
                // 0.2 above the creature.
                Vector3 tv = Player.instance.Position - m_live.TransformPosition.position;
                Quaternion q = Quaternion.LookRotation(tv);

                m_tmpVec = m_live.TransformPosition.position;
                m_tmpVec.y += 0.2f;
                if (Random.value < 0.5f)
                    RoundManager.instance.BonusSystem.addBonus(BonusType.RANDOM, m_tmpVec, q);

                // Reports the death, then removes the model, this object and the thrown weapon.
                RoundManager.instance.deathCreature(m_live);

                Destroy(m_live.m_model);
                Destroy(gameObject);

                if (m_objWeapon != null)
                    Destroy(m_objWeapon);
            }
        }
    }
}
