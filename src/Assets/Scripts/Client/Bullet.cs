/*
 * Moves a projectile in a straight line each tick; the bullet and trail prefabs and the two hit
 * effects are loaded once in the static constructor. tick advances the model by speed × deltaTime
 * along the direction vector and points it using the camera's rotation. It then raycasts from the
 * old position over the same distance, so a collider passed during the frame is still detected. On
 * a hit it spawns the impact effects and applies the owner's damage to a vulnerable
 * "Player"-tagged target. A hit or leaving the arena sets a flag that BulletList reads before
 * destroying the model.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet
{
    /// <summary>
    /// Direction of travel; the per-frame step is this vector times m_speed × deltaTime, so the
    /// real speed also scales with its length.
    /// </summary>
    private Vector3 m_speedVector;
    private float m_speed;
    private Mobile2 m_owner;
    /// <summary>
    /// Becomes true on a hit or when the bullet leaves the arena, and is never reset.
    /// </summary>
    private bool m_destroy;
    public GameObject m_model;

    static Object m_obj;
    static Object m_trail;
    static GameObject m_ShootEff;
    static GameObject m_SmokeRifleEff;

    static List<GameObject> m_HitEffectShootVSAnyList = new List<GameObject>();

    public Bullet(Mobile2 owner, Vector3 speedVector, float speed)
    {
        m_owner = owner;
        m_speedVector = speedVector;
        m_speed = speed;

        // Each bullet gets its own instance of the shared prefab, with a trail instance parented
        // to it.
        m_model = (GameObject)Object.Instantiate(m_obj);
        GameObject trailModel = (GameObject)Object.Instantiate(m_trail);
        trailModel.transform.position = Vector3.zero;
        trailModel.transform.parent = m_model.transform;
    }

    static Bullet()
    {
        m_obj = Resources.Load("Prefab/Effects/bullet", typeof(GameObject));
        m_trail = Resources.Load("Prefab/Trails/Trail_1", typeof(GameObject));

        m_ShootEff = (GameObject)Resources.Load("Prefab/Effects/Shoot", typeof(GameObject));
        m_SmokeRifleEff = (GameObject)Resources.Load("Prefab/Effects/Smoke Rifle", typeof(GameObject));

        m_HitEffectShootVSAnyList.Add(m_ShootEff);
        m_HitEffectShootVSAnyList.Add(m_SmokeRifleEff);
    }

    public void tick()
    {
        // While the game is paused the bullet neither moves nor tests for hits.
        if(Time.timeScale == 0)
        {
            return;
        }

        Vector3 prevVector = m_model.transform.position;
        float deltaSpeed = m_speed * Time.deltaTime;
        m_model.transform.position = m_model.transform.position + m_speedVector * deltaSpeed;

        Quaternion cameraQ = CameraControl.instance.transform.rotation;
		Vector3 cameraV = cameraQ.eulerAngles;
		// The model takes the camera's rotation with 90 degrees subtracted from the pitch, so its
		// orientation follows the camera on every tick.
		cameraV.x -= 90;
		cameraQ = Quaternion.Euler(cameraV);
		m_model.transform.rotation = cameraQ;

        RaycastHit hit = new RaycastHit();

		// Sets the listed layer bits, then inverts the mask, so the raycast tests every layer
		// except those.
		int mask = 8192;
		mask |= 4096;
		mask |= 2048;
		mask |= 512;
		mask |= 1;
		mask = ~mask;

        // The ray covers exactly this frame's step, from the previous position along the
        // direction.
        if (Physics.Raycast(prevVector, m_speedVector, out hit, deltaSpeed, mask))
        {
            foreach (GameObject effect in m_HitEffectShootVSAnyList)
            {
                GameObject.Instantiate(effect, m_model.transform.position, m_model.transform.rotation);
            }

            if (hit.transform.gameObject.tag == "Player")
            {
                Mobile2 enemy = hit.transform.gameObject.GetComponent<Mobile2>();

                if (enemy.isVulnerable())
                {
                    //сами передаем урон
                    DamageSystem.instance.instantDamage(enemy, m_owner.m_damage);
                    if (enemy.isAttack() == false)
                    {
                        enemy.playHitAnim(m_owner, HitAnim.Medium);
                    }
                }
            }

            m_destroy = true;
        }

        if (!m_destroy)
        {
            Vector3 pos = m_model.transform.position;

            // The bullet is removed once it leaves the square from -40 to 40 on x and z.
            if (pos.x > 40.0f || pos.x < -40.0f || pos.z > 40.0f || pos.z < -40.0f)
            {
                m_destroy = true;
            }
        }
    }

    public bool isDestroy()
    {
        return m_destroy;
    }
}
