/*
 * Defines a base Item with empty equip and remove hooks, an empty Armor, and Weapon, which drives
 * the visual, sound and damage effects of an owner's attacks. Weapon's static constructor loads
 * the effect prefabs once and groups them by the kind of target hit. The private constructor,
 * reached through initByType, searches the owner's models for named nodes and builds trails,
 * particle emitters and mage cast objects. Callers switch effects on and off with the create,
 * start, stop and destroy methods. tick must be called repeatedly to advance the timed fades,
 * texture scrolling and delayed strikes those methods schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// onEquip and onRemove do nothing here, and Weapon does not override them.
/// </summary>
public class Item
{
    public Item() {
    }

    public virtual void onEquip() {

    }

    public virtual void onRemove() {

    }
}

public class Weapon : Item
{
    /// <summary>
    /// The cast quad's texture is scrolled in steps of 1/32, with y = (32 - step) / 32, so the
    /// first step gives 31/32 and step 32 gives 0.
    /// </summary>
    private static float MAGE_CAST_TEXTURE_OFFSET_DELTA = 1f / 32;
    /// <summary>
    /// This is the time between two scroll steps: the animation frame time divided by 0.4, which is
    /// 2.5 frames.
    /// </summary>
    private static float MAGE_CAST_TIME_DELTA = Utils.AnimTimeFrame / 0.4f;

    private Mobile2 m_owner;
    private WeaponType m_type;

    /// <summary>
    /// This is the renderer of the "Super Hit Effect" node, found only for player owners, so it
    /// stays null on other weapons. It is shown during fury attacks and hidden in
    /// destroyTrailWeaponEffect.
    /// </summary>
    private UnityEngine.MeshRenderer m_meshFuryCircle;
    /// <summary>
    /// This is the trail chosen at random for the current attack. tickTrailEffect fades it, and
    /// destroyTrailWeaponEffect resets its alpha and hides it.
    /// </summary>
    private UnityEngine.MeshRenderer m_currentTrail;
    /// <summary>
    /// Set once a trail or mage cast has started, and it gates tickTrailEffect. A fury attack shows
    /// only the circle and leaves this false.
    /// </summary>
    private bool m_enableHitEffect;

    private List<Transform> m_attackPointsTransform = new List<Transform>();
    private List<MeshRenderer> m_listTrail = new List<MeshRenderer>();
    private List<MeshRenderer> m_listTrailHeavy = new List<MeshRenderer>();
    private List<Transform> m_listFurryEffect = new List<Transform>();

    /// <summary>
    /// These are flame emitters under ParticlePoint nodes other than ParticlePoint001. They start
    /// switched off and burn briefly when the ground effect appears.
    /// </summary>
    private List<GameObject> m_firePointsObjects = new List<GameObject>();

    private List<Transform> m_listMageCastEffect = new List<Transform>();
    private List<Transform> m_listMageTargetCastEffect = new List<Transform>();
    /// <summary>
    /// createFuryFlameEffect adds to this list as well, so it holds both mage cast and fury flame
    /// emitters, and mageCast and furyAttack toggle the same set.
    /// </summary>
    private List<GameObject> m_listPartEmitCast = new List<GameObject>();
    private List<GameObject> m_listPartEmitCastTarget = new List<GameObject>();

    /// <summary>
    /// False from startCastTargetEffect until the strike fires in tickTargetEffect, so each cast
    /// strikes only once.
    /// </summary>
    private bool m_castLighting;
    private Material m_mageCastTexture;
    private float m_startTimeMageCastEffect;
    private float m_startLightingEffect;
    private float m_nextTimeMageCastEffect;
    /// <summary>
    /// This counts the texture scroll steps taken since createTrailWeaponEffect reset it to 0.
    /// </summary>
    private int m_mageCastTextureOffset;
    private MeshRenderer m_meshRenderMageCast;
    private GameObject m_mageEffectTarget;
    private bool m_enableCastTargetEffect;
    private float m_endTimeCastTarget;

    private bool m_enableGoundEffect;
    /// <summary>
    /// Stays true after the delayed ground effect fires, so it fires only once per
    /// startGroundEffect even though m_enableGoundEffect stays set.
    /// </summary>
    private bool m_showGroundEffect;
    private bool m_fireEffect;
    private float m_endFireEffect;
    private float m_startGoundEffect;
    private float m_startFadeGroundEffect;

    /// <summary>
    /// These prefabs are shared by every Weapon and loaded once in the static constructor.
    /// </summary>
    private static GameObject OnHitEffect;
    private static GameObject OnHit2Effect;
    private static GameObject OnHit3Effect;
    private static GameObject OnHitStripesEffect;
    private static GameObject OnHitGirlEffect;
    private static GameObject OnHitFoot1Effect;
    private static GameObject OnHitFoot2Effect;

    private static GameObject m_ShootEff;
    private static GameObject m_SmokeRifleEff;
    private static GameObject m_MageStaffEff;
    private static GameObject m_mageCastEff;
    private static GameObject m_mageCastTargetEff;
    private static GameObject m_weaponFireEff;
    private static GameObject m_furyFlameEff;
    private static GameObject m_mageCastEffectOnTarget;

    /// <summary>
    /// Every prefab in the list chosen for a hit is instantiated together at the attack point.
    /// </summary>
    private static List<GameObject> m_HitEffectVSPeasant = new List<GameObject>();
    private static List<GameObject> m_HitEffectVSWarrior = new List<GameObject>();
    private static List<GameObject> m_HitEffectFootVSAny = new List<GameObject>();
    private static List<GameObject> m_HitEffectAnyVSPlayer = new List<GameObject>();
    private static List<GameObject> m_ShootEffectList = new List<GameObject>();

    static Weapon()
    {
        OnHitEffect = (GameObject)Resources.Load("Prefab/Effects/On hit", typeof(GameObject));
        OnHit2Effect = (GameObject)Resources.Load("Prefab/Effects/On hit2", typeof(GameObject));
        OnHit3Effect = (GameObject)Resources.Load("Prefab/Effects/On hit3", typeof(GameObject));
        OnHitStripesEffect = (GameObject)Resources.Load("Prefab/Effects/On Hit Stripes", typeof(GameObject));
        OnHitGirlEffect = (GameObject)Resources.Load("Prefab/Effects/On hit girl", typeof(GameObject));

        OnHitFoot1Effect = (GameObject)Resources.Load("Prefab/Effects/Foot Kick 01", typeof(GameObject));
        OnHitFoot2Effect = (GameObject)Resources.Load("Prefab/Effects/Foot Kick 02", typeof(GameObject));


        m_ShootEff = (GameObject)Resources.Load("Prefab/Effects/Shoot", typeof(GameObject));
        m_SmokeRifleEff = (GameObject)Resources.Load("Prefab/Effects/Smoke Rifle", typeof(GameObject));
        m_MageStaffEff = (GameObject)Resources.Load("Prefab/Effects/Magus Staff Efect", typeof(GameObject));
        m_mageCastEff = (GameObject)Resources.Load("Prefab/Effects/Magus Cast Effect", typeof(GameObject));
        m_mageCastTargetEff = (GameObject)Resources.Load("Prefab/Effects/Lightning Cast Effect", typeof(GameObject));
        // The weapon fire and fury flame effects load the same prefab path.
        m_weaponFireEff = (GameObject)Resources.Load("Prefab/Effects/Super Hit Flame", typeof(GameObject));
        m_furyFlameEff = (GameObject)Resources.Load("Prefab/Effects/Super Hit Flame", typeof(GameObject));

        m_mageCastEffectOnTarget = (GameObject)Resources.Load("Prefab/Effects/MageCastEffectOnTarget", typeof(GameObject));

        m_HitEffectVSPeasant.Add(OnHitEffect);
        m_HitEffectVSPeasant.Add(OnHit2Effect);

        m_HitEffectVSWarrior.Add(OnHitEffect);
        m_HitEffectVSWarrior.Add(OnHit3Effect);
        m_HitEffectVSWarrior.Add(OnHitStripesEffect);


        m_HitEffectFootVSAny.Add(OnHitFoot1Effect);
        m_HitEffectFootVSAny.Add(OnHitFoot2Effect);

        m_HitEffectAnyVSPlayer.Add(OnHitGirlEffect);

        m_ShootEffectList.Add(m_ShootEff);
        m_ShootEffectList.Add(m_SmokeRifleEff);
    }

    /// <summary>
    /// Melee, foot and gun types collect attack points from m_modelEffect. Staff instead wires the
    /// cast quad on m_model and a target effect that follows the player. Trails, fire points and,
    /// for player owners, fury effects are gathered only when m_modelEffect is non-null.
    /// </summary>
    private Weapon(Mobile2 owner, WeaponType type)
    {
        m_owner = owner;
        m_type = type;

        switch (type) {
            case WeaponType.DemonFoot:
                initAttackPoint(m_owner.m_modelEffect.transform);
                break;
            case WeaponType.DemonSword:
            case WeaponType.DemonAxe:
                initAttackPoint(m_owner.m_modelEffect.transform);
                break;
            case WeaponType.Gun:
                initAttackPoint(m_owner.m_modelEffect.transform);
            break;
            case WeaponType.Staff:   //init mage particle    

                // The FindNode result is dereferenced directly, so a Staff model must contain a
                // "Magus Cast" node.
                GameObject mageCast = Utils.FindNode(m_owner.m_model.transform, "Magus Cast").gameObject;
                m_meshRenderMageCast = mageCast.GetComponent<MeshRenderer>();
                m_meshRenderMageCast.enabled = false;
                // Renderer.material gives this renderer its own material instance, so scrolling
                // its texture offset affects only this weapon's quad.
                m_mageCastTexture = m_meshRenderMageCast.material;

                Transform probEfect = Utils.FindNode(m_owner.m_model.transform, "Magus Staff Effect01");
                if (probEfect != null) {
                    mageCast = (GameObject)UnityEngine.Object.Instantiate(m_MageStaffEff, probEfect.position, probEfect.rotation);
                    mageCast.transform.parent = probEfect;
                }

                initMageCastEffect(owner.m_model.transform);
                createMageCastEffect();
                m_mageEffectTarget = (GameObject)UnityEngine.Object.Instantiate(m_mageCastEffectOnTarget, Player.instance.transform.position, Quaternion.identity);

                //set rotation of target effect
                Vector3 ang = m_mageEffectTarget.transform.rotation.eulerAngles;
                ang.y += 45;
                Quaternion q = m_mageEffectTarget.transform.rotation;
                q.eulerAngles = ang;
                m_mageEffectTarget.transform.rotation = q;

                // The object is parented under the owner, but tickTargetEffect overwrites its
                // world position with the player's.
                m_mageEffectTarget.transform.parent = owner.transform;
                initMageTargetCastEffect(m_mageEffectTarget.transform);
                createMageCastTargetEffect();


                // It stays hidden until startCastTargetEffect activates it.
                Utils.ActivateHierarchy(m_mageEffectTarget, false);

                break;
            case WeaponType.Mace:
            case WeaponType.Sword:
            case WeaponType.Axe:
            case WeaponType.Alebarda:
            case WeaponType.Pitchfork:
                initAttackPoint(m_owner.m_modelEffect.transform);
                break;
            default:
                break;
        }

        initWeaponEffect();

        if (m_owner.m_modelEffect != null) {
            initFireEffectPoints(m_owner.m_modelEffect.transform);
            initTrail(owner.m_modelEffect.transform);
            initTrailHeavy(owner.m_modelEffect.transform);
            if (m_owner.m_type == MobileType.Player) {
                initFuryFlameEffect(owner.m_modelEffect.transform);
                initFuryCircleEffect(owner.m_modelEffect.transform);
                createFuryFlameEffect();
            }
        }
    }

    public static Weapon initByType(Mobile2 owner, WeaponType type)
    {
        return new Weapon(owner, type);
    }

    private void initWeaponEffect()
    {
        // Only the first node named ParticlePoint001 gets this flame. Its emitter keeps the
        // prefab's default, while initFireEffectPoints skips that name and switches its own
        // emitters off.
        Transform probEfect = Utils.FindNode(m_owner.m_model.transform, "ParticlePoint001");
        GameObject effect;
        if (probEfect != null) {
            effect = (GameObject)UnityEngine.Object.Instantiate(m_weaponFireEff, probEfect.position, probEfect.rotation);
            effect.transform.parent = probEfect;
        }
    }

    /// <summary>
    /// This is a depth-first search of the whole hierarchy. An inactive node gets no effect, but
    /// its children are still searched.
    /// </summary>
    private void initFireEffectPoints(Transform tr)
    {
        foreach (Transform child in tr) {
            if (child.name.StartsWith("ParticlePoint")) {
                if (child.gameObject.activeSelf && child.name != "ParticlePoint001") {
                    GameObject effect = (GameObject)UnityEngine.Object.Instantiate(m_weaponFireEff, child.position, child.rotation);
                    effect.particleEmitter.emit = false;
                    effect.transform.parent = child;
                    m_firePointsObjects.Add(effect);

                }
            }
            initFireEffectPoints(child);
        }
    }
    /// <summary>
    /// The list is filled in traversal order, and shoot always fires from its first element.
    /// </summary>
    private void initAttackPoint(Transform tr)
    {
        foreach (Transform child in tr) {
            if (child.name.StartsWith("AttackPoint")) {
                if (child.gameObject.activeSelf) {
                    m_attackPointsTransform.Add(child);
                }
            }
            initAttackPoint(child);
        }
    }

    /// <summary>
    /// Unlike attack points, trails are collected whether or not their node is active.
    /// </summary>
    private void initTrail(Transform tr)
    {
        foreach (Transform child in tr) {
            if (child.name.StartsWith("Trail Effect Simple")) {
                MeshRenderer mesh = child.GetComponent<MeshRenderer>();
                if (mesh != null) {
                    m_listTrail.Add(mesh);
                }
            }
            initTrail(child);
        }
    }

    private void initTrailHeavy(Transform tr)
    {
        foreach (Transform child in tr) {
            if (child.name.StartsWith("Trail Effect Heavy")) {
                MeshRenderer mesh = child.GetComponent<MeshRenderer>();
                if (mesh != null) {
                    m_listTrailHeavy.Add(mesh);
                }
            }
            initTrailHeavy(child);
        }
    }

    private void initMageCastEffect(Transform tr)
    {
        foreach (Transform child in tr) {
            if (child.name.StartsWith("Magus Cast Effect")) {
                m_listMageCastEffect.Add(child);
            }
            initMageCastEffect(child);
        }
    }
    /// <summary>
    /// This matches the same prefix as initMageCastEffect but searches the target effect object
    /// instead of the owner's model.
    /// </summary>
    private void initMageTargetCastEffect(Transform tr)
    {
        foreach (Transform child in tr) {
            if (child.name.StartsWith("Magus Cast Effect")) {
                m_listMageTargetCastEffect.Add(child);
            }
            initMageTargetCastEffect(child);
        }
    }

    private void createMageCastEffect()
    {
        foreach (Transform child in m_listMageCastEffect) {
            GameObject effect = (GameObject)UnityEngine.Object.Instantiate(m_mageCastEff, child.position, child.rotation);
            effect.particleEmitter.emit = false;
            effect.transform.parent = child;
            m_listPartEmitCast.Add(effect);
        }
    }

    private void createMageCastTargetEffect()
    {
        foreach (Transform child in m_listMageTargetCastEffect) {
            GameObject effect = (GameObject)UnityEngine.Object.Instantiate(m_mageCastTargetEff, child.position, child.rotation);
            effect.particleEmitter.emit = false;
            effect.transform.parent = child;
            m_listPartEmitCastTarget.Add(effect);
        }
    }

    private void startMageCastTargetEffect(bool enable)
    {
        if (m_listPartEmitCastTarget != null && m_listPartEmitCastTarget.Count > 0) {
            foreach (GameObject child in m_listPartEmitCastTarget) {
                child.particleEmitter.emit = enable;
            }
        }
    }

    private void initFuryFlameEffect(Transform tr)
    {
        foreach (Transform child in tr) {
            if (child.name.StartsWith("Super Hit Flame Point")) {
                m_listFurryEffect.Add(child);
            }
            initFuryFlameEffect(child);
        }
    }

    private void createFuryFlameEffect()
    {
        foreach (Transform child in m_listFurryEffect) {
            GameObject effect = (GameObject)UnityEngine.Object.Instantiate(m_furyFlameEff, child.position, child.rotation);
            effect.particleEmitter.emit = false;
            effect.transform.parent = child;
            m_listPartEmitCast.Add(effect);
        }
    }

    /// <summary>
    /// The node is dereferenced directly, so a player's effect model must contain "Super Hit
    /// Effect".
    /// </summary>
    private void initFuryCircleEffect(Transform tr)
    {
        Transform node = Utils.FindNode(tr, "Super Hit Effect");
        m_meshFuryCircle = node.GetComponent<MeshRenderer>();
    }

    public void mageCast(bool enable)
    {
        foreach (GameObject child in  m_listPartEmitCast) {
                child.particleEmitter.emit = enable;
        }
    }

    /// <summary>
    /// This toggles the same shared list as mageCast, so it also switches any mage cast emitters.
    /// </summary>
    public void furyAttack(bool enable)
    {
        foreach (GameObject child in m_listPartEmitCast) {
            child.particleEmitter.emit = enable;
        }
    }

    /// <summary>
    /// Each effect advances only while its flag is set. Ground runs before fire, so emitters
    /// started by the ground effect are already timed on the same call.
    /// </summary>
    public void tick()
    {
        if (this.enableHitEffect == true) {
            tickTrailEffect();
        }

        if (m_enableCastTargetEffect || (m_mageEffectTarget != null && m_mageEffectTarget.activeSelf)) {
            tickTargetEffect();
        }

        if (m_enableGoundEffect) {
            tickGoundEffect();
        }

        if (m_fireEffect == true) {
            tickFireEffect();
        }
    }

    /// <summary>
    /// When the delay passes, this adds the level ground effect if the owner has a prefab, plays
    /// the ground hit sound, and lights the fire points for 14 animation frames.
    /// </summary>
    private void tickGoundEffect()
    {
        //create effect after some delay
        if (m_showGroundEffect == false && Time.time >= m_startGoundEffect) {
            m_showGroundEffect = true;
            if (m_owner.m_groundEffectPrefab != null) {
                LevelEffects.instance.addGroundEffect(m_owner);
        }
            m_owner.m_soundSystem.PlayHitOnGround();

            if (m_firePointsObjects.Count > 0) {
                foreach (GameObject child in m_firePointsObjects) {
                    child.particleEmitter.emit = true;
                    m_endFireEffect = (14f * Utils.AnimTimeFrame) + Time.time;
                    m_fireEffect = true;
                }
            }
        }
    }

    /// <summary>
    /// Once the end time passes, every fire emitter stops together.
    /// </summary>
    private void tickFireEffect()
    {
        if (m_endFireEffect <= Time.time) {
            foreach (GameObject child in m_firePointsObjects) {
                child.particleEmitter.emit = false;
            }
            m_fireEffect = false;
        }
    }


    /// <summary>
    /// At m_startLightingEffect the strike fires once: target emitters stop, and if the player is
    /// vulnerable they take the owner's m_damage. If the player is not vulnerable,
    /// m_endTimeCastTarget keeps an older value, which is 0 on the first cast, so the effect stops
    /// in the same call.
    /// </summary>
    private void tickTargetEffect()
    {
        if (m_castLighting == false && Time.time >= m_startLightingEffect) {
            startMageCastTargetEffect(false);
            m_castLighting = true;
            if (Player.instance.isVulnerable()) {
                m_mageEffectTarget.animation.Play("mage_attack_strike");
                m_endTimeCastTarget = Time.time + m_mageEffectTarget.animation.clip.length;
                Player.instance.playHitAnim(m_owner, HitAnim.Heavy);
                DamageSystem.instance.instantDamage(Player.instance, m_owner.m_damage);
                Player.instance.m_soundSystem.PlayElectro();
            }
            // The cast quad is reset to offset (0, 1) and hidden when the strike fires.
            m_mageCastTexture.mainTextureOffset = new Vector2(0, 1);
            m_meshRenderMageCast.enabled = false;
        }

        if (m_castLighting == true && m_endTimeCastTarget <= Time.time) {
            stopCastTargetEffect();
        }
        // The effect follows the player on every call, including the call that deactivates it.
        m_mageEffectTarget.transform.position = Player.instance.transform.position;
    }

    /// <summary>
    /// For the Staff, this scrolls at most one step per call. The next time is advanced from its
    /// previous value, so late calls do not shift the schedule. Other weapons lower the trail alpha
    /// by 0.02 per call and clamp it at 0.1: from 1.0 it reaches 0.1 after 45 calls, and it is then
    /// rewritten as 0.1 on every call.
    /// </summary>
    private void tickTrailEffect()
    {
        if (m_type == WeaponType.Staff) {
            //manage mage cast effect
            if (Time.time >= m_nextTimeMageCastEffect) {
                m_nextTimeMageCastEffect += MAGE_CAST_TIME_DELTA;
                if (m_mageCastTextureOffset <= 32) {
                    m_mageCastTextureOffset++;
                    m_mageCastTexture.mainTextureOffset = new Vector2(0, (32 - m_mageCastTextureOffset) * MAGE_CAST_TEXTURE_OFFSET_DELTA);
                }
            }
        } else {
            //fade the trail effect when the attack is over
            Color col = m_currentTrail.material.GetColor("_EmisColor");
            if (col.a > 0.0f) {
                col.a -= 0.02f;
                if (col.a < 0.1f)
                    col.a = 0.1f;
                m_currentTrail.material.SetColor("_EmisColor", col);
            }
        }
    }

    /// <summary>
    /// A player in fury only shows the circle. Staff starts the cast quad and schedules its first
    /// scroll step. Other weapons pick a random trail for the current attack and reset its alpha to
    /// 1; nothing happens when no attack is current.
    /// </summary>
    public void createTrailWeaponEffect()
    {
        if (m_owner.m_type == MobileType.Player && Player.instance.FuryAttack) {
            m_meshFuryCircle.enabled = true;
            return;
        }

        if (m_type == WeaponType.Staff) {
            m_meshRenderMageCast.enabled = true;
            m_startTimeMageCastEffect = Time.time;
            m_nextTimeMageCastEffect = m_startTimeMageCastEffect + MAGE_CAST_TIME_DELTA;
            m_mageCastTextureOffset = 0;
                m_enableHitEffect = true;
        } else {
            if (ComboSystem.getInstance().getCurrentAttack() != null) {
                AttackEffect attackType = ComboSystem.getInstance().getCurrentAttack().getEffect();
                // An empty simple-trail list aborts here even for Medium attacks. Random.Range
                // with integers excludes the maximum, so indices stay within 0 to Count - 1.
                if (m_listTrail == null || m_listTrail.Count == 0) {
                    return;
                }
                if (attackType == AttackEffect.Simple) {
                    int random = UnityEngine.Random.Range(0, m_listTrail.Count);
                    m_currentTrail = m_listTrail[random];
                } else if (attackType == AttackEffect.Medium && m_listTrailHeavy.Count > 0) {
                    int random = UnityEngine.Random.Range(0, m_listTrailHeavy.Count);
                    m_currentTrail = m_listTrailHeavy[random];
                } else {
                    return;
                }
                m_enableHitEffect = true;
                m_currentTrail.enabled = true;
                Color col = m_currentTrail.material.GetColor("_EmisColor");
                col.a = 1f;
                m_currentTrail.material.SetColor("_EmisColor", col);
            }
        }
    }

    /// <summary>
    /// Restoring alpha to 1 before hiding leaves the trail ready for its next use.
    /// </summary>
    public void destroyTrailWeaponEffect()
    {
        m_enableHitEffect = false;

        if (m_type == WeaponType.Staff) {
            mageCast(false);
        } else {
            if (m_meshFuryCircle != null) {
                m_meshFuryCircle.enabled = false;
                furyAttack(false);
            }

            if (m_currentTrail != null) {
                Color col = m_currentTrail.material.GetColor("_EmisColor");
                col.a = 1f;
                m_currentTrail.material.SetColor("_EmisColor", col);
                m_currentTrail.enabled = false;
            }
        }
    }

    /// <summary>
    /// This returns true at the first attack point inside the mob's controller bounds, so hit
    /// effects spawn at that one point only. A mob without a controller, or in FINALHIT or DEATH,
    /// is never hit.
    /// </summary>
    public bool checkWeaponHit(Mobile2 mob)
    {
        if (mob.m_Controller == null || mob.getState() == MobileState.FINALHIT || mob.getState() == MobileState.DEATH) {
            return false;
        }

        Vector2 point = new Vector2();

        foreach (Transform transform in attackPointsTransform) {
            point.x = transform.position.x;
            point.y = transform.position.z;

            if (mob.m_Controller.bounds.Contains(transform.position)) {
                // Player foot attacks use the foot effects and m_soundSystem, while all other hits
                // use m_soundSystemWeapon.
                if (m_owner.m_type==MobileType.Player && ComboSystem.getInstance().getCurrentAttack() != null && ComboSystem.getInstance().getCurrentAttack().isFootAttack()) {
                    foreach (GameObject child in m_HitEffectFootVSAny) {
                        UnityEngine.Object.Instantiate(child, transform.position, transform.rotation);
                    }
                    if (mob.m_enemyType == EnemyType.Warrior) {
                        m_owner.m_soundSystem.PlayWeaponHitOnMetal();
                    } else {
                        m_owner.m_soundSystem.PlayWeaponHitOnNonMetal();
                }
            } else {
                    List<GameObject> listEffect = null;
                    if (mob.m_type == MobileType.Player) {
                        listEffect = m_HitEffectAnyVSPlayer;
                    } else if (mob.m_enemyType == EnemyType.Peasant || mob.m_enemyType == EnemyType.Gun || mob.m_enemyType == EnemyType.Female || mob.m_enemyType == EnemyType.Mage) {
                        listEffect = m_HitEffectVSPeasant;
                    } else if (mob.m_enemyType == EnemyType.Warrior) {
                        listEffect = m_HitEffectVSWarrior;
                    }
                    foreach (GameObject child in listEffect) {
                        UnityEngine.Object.Instantiate(child, transform.position, transform.rotation);
                    }


                    if (m_owner.m_type == MobileType.Player) {
                        if (mob.m_enemyType == EnemyType.Warrior) {
                            m_owner.m_soundSystemWeapon.PlayWeaponHitOnMetal();
                } else {
                            m_owner.m_soundSystemWeapon.PlayWeaponHitOnNonMetal();
                    }
                    } else if (m_owner.m_curWeaponType == WeaponType.Staff) {
                        m_owner.m_soundSystemWeapon.PlayWeaponHitOnNonMetal();
                    } else {
                        m_owner.m_soundSystemWeapon.PlaySharpWeaponHitOnNonMetal();
                    }
                }
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// This needs at least one attack point, because an empty list throws on index 0. The bullet
    /// flies along the normalized direction from the owner's position toward targetPos.
    /// </summary>
    public void shoot()
    {
        if (m_attackPointsTransform != null) {
            Transform tr;
            tr = m_attackPointsTransform[0];
            if (tr != null) {
                m_owner.m_soundSystem.PlayWeaponSwing();

                Bullet bullet = new Bullet(m_owner, (m_owner.targetPos - m_owner.Position).normalized, 20);
                bullet.m_model.transform.position = tr.position;
                DamageSystem.instance.m_bulletList.addBullet(bullet);

                foreach (GameObject child in m_ShootEffectList) {
                    UnityEngine.Object.Instantiate(child, tr.position, tr.rotation);
                }
            }
        }
    }

    public void cast()
    {
    }

    /// <summary>
    /// This returns the live list rather than a copy.
    /// </summary>
    public List<Transform> attackPointsTransform
    {
        get { return m_attackPointsTransform; }
    }

    public MeshRenderer currentTrail
    {
        get { return m_currentTrail; }
    }

    public bool enableHitEffect
    {
        get { return m_enableHitEffect; }
    }

    /// <summary>
    /// Only Staff weapons create m_mageEffectTarget, so this requires a Staff. It restarts the
    /// prepare animation and schedules the strike 106 animation frames from now.
    /// </summary>
    public void startCastTargetEffect()
    {
        m_enableCastTargetEffect = true;

        Utils.ActivateHierarchy(m_mageEffectTarget, true);
        startMageCastTargetEffect(true);
        m_mageEffectTarget.animation.Stop();
        m_mageEffectTarget.animation.Play("mage_attack_prepare");
        m_startLightingEffect = Time.time + 106 * Utils.AnimTimeFrame;
        m_castLighting = false;
    }

    public void stopCastTargetEffect()
    {
        // The null check lets stopAttack call this for any weapon type.
        if (m_mageEffectTarget != null) {
            m_mageEffectTarget.animation.Stop();
            m_enableCastTargetEffect = false;
            Utils.ActivateHierarchy(m_mageEffectTarget, false);
        }
    }

    /// <summary>
    /// startTime is a delay relative to Time.time; for example, 0.5 shows the ground effect half a
    /// second after the call.
    /// </summary>
    public void startGroundEffect(float startTime)
    {
        m_enableGoundEffect = true;
        m_showGroundEffect = false;
        m_startGoundEffect = Time.time + startTime;
    }

    public void stopGroundEffect()
    {
        m_enableGoundEffect = false;
    }

    /// <summary>
    /// Every step is guarded or works on possibly empty lists, so this can be called for any weapon
    /// type.
    /// </summary>
    public void stopAttack() {
        startMageCastTargetEffect(false);
        stopCastTargetEffect();
        destroyTrailWeaponEffect();

        if (m_mageCastTexture != null) {
            m_mageCastTexture.mainTextureOffset = new Vector2(0, 1);
        }
        if (m_meshRenderMageCast != null) {
            m_meshRenderMageCast.enabled = false;
        }
    }
}

public class Armor : Item
{
    public Armor()
    {
    }
}
