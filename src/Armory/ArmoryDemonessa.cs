using System;
using UnityEngine;

// === class ArmoryDemonessa
public class ArmoryDemonessa : MonoBehaviour
{
	public GameObject m_Demonessa;
	public GameObject m_Weapon;
	private DateTime m_prevTime;
	private float m_timeAnim;
	private bool m_bRotate;
	private float m_rotateForce;
	private float m_deltaRotate;
	private int m_curSkinID;
	private int m_curWeaponID;
	private SkinnedMeshRenderer m_meshModelRenderer;
	private float m_origWidthOutline;

	public int SkinID
	{ get {return m_curSkinID;} }
	public int WeaponID
	{ get {return m_curWeaponID;} }

	void Start() 
	{
		m_timeAnim = 0.0f;
		m_prevTime = DateTime.Now;

		m_meshModelRenderer = findMeshRenderer(m_Demonessa.transform);
		m_origWidthOutline = m_meshModelRenderer.material.GetFloat("_Outline"); 
		m_meshModelRenderer.material.SetFloat("_Outline", m_origWidthOutline / 3.0f);

		Utils.ActivateHierarchy(Utils.FindNode(m_Demonessa.transform, "Shadow").gameObject, false);
	}

	void Update() 
	{
		TimeSpan diff = DateTime.Now - m_prevTime;
		float fPassedTime = (float)diff.TotalSeconds;
		m_timeAnim += fPassedTime;

		const string kArmoryClipName = "armory";

		m_Demonessa.animation.Play(kArmoryClipName);
		m_Demonessa.animation[kArmoryClipName].enabled = true;
		m_Demonessa.animation[kArmoryClipName].time = m_timeAnim;
		m_Demonessa.animation.Sample();
		
		if (m_Weapon != null) 
		{
			m_Weapon.animation.Play(kArmoryClipName);
			m_Weapon.animation[kArmoryClipName].enabled = true;
			m_Weapon.animation[kArmoryClipName].time = m_timeAnim;
			m_Weapon.animation.Sample();
		}

		if (m_bRotate) 
		{
			transform.Rotate(Vector3.up, m_rotateForce);
			m_rotateForce += m_deltaRotate * fPassedTime;
			if ((m_deltaRotate > 0.0f && m_rotateForce > 0.0f) || 
			    (m_deltaRotate < 0.0f && m_rotateForce < 0.0f))
			{
			    m_rotateForce = 0.0f;
				m_bRotate = false;
			}
		}

		m_prevTime = DateTime.Now;
	}

	public void addRotateForce(float force) 
	{ 
		m_bRotate = true;
		const float kMaxForce = 30.0f;
		const float deltaForce = 15.0f;
		if (Math.Abs(force) < kMaxForce)
			m_rotateForce = force;
		else 
			m_rotateForce = Math.Sign(force) * kMaxForce;

		m_deltaRotate = Math.Sign(-force) * deltaForce;
		return;
	}

	public void changeSkin(int _skinID) 
	{ 
		if (m_curSkinID != _skinID)
		{
			PlayerSkin skin = PlayerSkin.Get(_skinID);
			if (skin != null) 
			{
				m_curSkinID = _skinID;

				string path = "Prefab/Demon/Skins/" + skin.Name;
				GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
				GameObject tmp = Instantiate(prefab) as GameObject;
				tmp.GetComponent<Animator>().enabled = false;

				Utils.CopyTransformsRecurse(m_Demonessa.transform, tmp.transform, Vector3.zero);

				tmp.transform.parent = transform;

				const string kArmoryClipName = "armory";
				
				float time = 0;
				time = m_Demonessa.animation[kArmoryClipName].time;
		
				m_meshModelRenderer.material.SetFloat("_Outline", m_origWidthOutline);
				Utils.ActivateHierarchy(Utils.FindNode(m_Demonessa.transform, "Shadow").gameObject, true);

				Destroy(m_Demonessa);
				GC.Collect();
				m_Demonessa = tmp;

				// Set the same time.				
				m_Demonessa.animation.Play(kArmoryClipName);
				m_Demonessa.animation[kArmoryClipName].enabled = true;
				m_Demonessa.animation[kArmoryClipName].time = time;
				m_Demonessa.animation.Sample();

				// Init new model.
				m_meshModelRenderer = findMeshRenderer(m_Demonessa.transform);
				m_origWidthOutline = m_meshModelRenderer.material.GetFloat("_Outline"); 
				m_meshModelRenderer.material.SetFloat("_Outline", m_origWidthOutline / 3.0f);
				
				Utils.ActivateHierarchy(Utils.FindNode(m_Demonessa.transform, "Shadow").gameObject, false);
			}
		}
	}
	public void changeWeapon(int _weaponID) 
	{ 
		if (m_curWeaponID != _weaponID)
		{
			PlayerWeapon weapon = PlayerWeapon.Get(_weaponID);
			if (weapon != null) 
			{
				Utils.ActivateHierarchy(m_Weapon, true);

				string path = "Prefab/Demon/Weapons/" + weapon.Name;
				GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
				GameObject tmp = Instantiate(prefab) as GameObject;
			
				Utils.CopyTransformsRecurse(m_Weapon.transform, tmp.transform, Vector3.zero);

				tmp.transform.parent = transform;

				const string kArmoryClipName = "armory";

				float time = 0;
				time = m_Weapon.animation[kArmoryClipName].time;

				Destroy(m_Weapon);
				GC.Collect();
				m_Weapon = tmp;

				// Set the same time.
				Utils.ActivateHierarchy(m_Weapon, true);
				m_Weapon.animation.Play(kArmoryClipName);
				m_Weapon.animation[kArmoryClipName].enabled = true;
				m_Weapon.animation[kArmoryClipName].time = time;
				m_Weapon.animation.Sample();
			}
			else 
			{
				Utils.ActivateHierarchy(m_Weapon, false);
			}

			m_curWeaponID = _weaponID;
		}
	}

	private SkinnedMeshRenderer findMeshRenderer(Transform tr)
	{
		SkinnedMeshRenderer renderer = tr.gameObject.GetComponent<SkinnedMeshRenderer>();
		if (renderer != null)
			return renderer;

		foreach (Transform item in tr)
		{
			renderer = tr.gameObject.GetComponent<SkinnedMeshRenderer>();
			if (renderer != null)
				return renderer;

			if ((renderer = findMeshRenderer(item)) != null)
				return renderer;
		}

		return null;
	}
}
