/*
 * Plays one-shot sound effects through one shared AudioSource. Single-clip methods play their clip
 * if it is assigned. Array methods pick a random entry with Random.Range(0, Length), whose integer
 * upper bound is exclusive, so every index can be chosen and none is out of range. Each method
 * does nothing when its clip or array is unassigned or empty, so any slot may be left blank in the
 * inspector.
 */
using UnityEngine;

public class SoundSystem : MonoBehaviour {

	/// <summary>
	/// Every Play method calls PlayOneShot on this source, so it must be assigned. One-shots
	/// overlap rather than cut each other off.
	/// </summary>
	public AudioSource 		m_AudioSource;
	
	public AudioClip[] 		m_weaponSwing;
	public AudioClip[] 		m_deathVoice;
	public AudioClip[] 		m_onhitVoice;
	public AudioClip		m_hitOnGround;
	public AudioClip[]		m_voiceSwing;
	public AudioClip[]		m_weaponHitOnMetal;
	public AudioClip[]		m_weaponHitOnNonMetal;
	public AudioClip[]		m_weaponSharpHitOnMetal;
	public AudioClip[]		m_weaponSharpHitOnNonMetal;
	public AudioClip		m_bonus;
	public AudioClip		m_electro;
	public AudioClip		m_fury;
   
	public void PlayBonus()
	{
		if (m_bonus != null)
		{
			m_AudioSource.PlayOneShot(m_bonus);
		}
	}	
	
	public void PlayWeaponSwing()
	{
		if (null != m_weaponSwing && m_weaponSwing.Length > 0)
		{
			// With three swing clips, Random.Range(0, 3) returns 0, 1 or 2, each a valid index.
			m_AudioSource.PlayOneShot(m_weaponSwing[Random.Range(0, m_weaponSwing.Length)]);		
		}
	}
	
	public void PlayWeaponHitOnMetal()
	{
		if (null != m_weaponHitOnMetal && m_weaponHitOnMetal.Length > 0)
		{
			m_AudioSource.PlayOneShot(m_weaponHitOnMetal[Random.Range(0, m_weaponHitOnMetal.Length)]);
		}
	}
	
	public void PlayWeaponHitOnNonMetal()
	{
		if (null != m_weaponHitOnNonMetal && m_weaponHitOnNonMetal.Length > 0)
		{
			m_AudioSource.PlayOneShot(m_weaponHitOnNonMetal[Random.Range(0, m_weaponHitOnNonMetal.Length)]);
		}
	}
	
	public void PlaySharpWeaponHitOnMetal()
	{
		if (null != m_weaponSharpHitOnMetal && m_weaponSharpHitOnMetal.Length > 0)
		{
			m_AudioSource.PlayOneShot(m_weaponSharpHitOnMetal[Random.Range(0, m_weaponSharpHitOnMetal.Length)]);
		}
	}
	
	public void PlaySharpWeaponHitOnNonMetal()
	{
		if (null != m_weaponSharpHitOnNonMetal && m_weaponSharpHitOnNonMetal.Length > 0)
		{
			m_AudioSource.PlayOneShot(m_weaponSharpHitOnNonMetal[Random.Range(0, m_weaponSharpHitOnNonMetal.Length)]);
		}
	}
	
	public void PlayDeathVoice()
	{
		// && short-circuits, so Length is read only after the array is known to be non-null.
		if (null != m_deathVoice && m_deathVoice.Length > 0)
		{
			m_AudioSource.PlayOneShot(m_deathVoice[Random.Range(0, m_deathVoice.Length)]);
		}
	}
	
	public void PlayOnHitVoice()
	{
		if (null != m_onhitVoice && m_onhitVoice.Length > 0)
		{
			m_AudioSource.PlayOneShot(m_onhitVoice[Random.Range(0, m_onhitVoice.Length)]);
		}
	}
	
	public void PlayHitOnGround()
	{
		if (m_hitOnGround != null)
		{
			m_AudioSource.PlayOneShot(m_hitOnGround);
		}
	}
	
	public void PlayVoiceSwing()
	{
		if (m_voiceSwing != null && m_voiceSwing.Length > 0)
		{
			m_AudioSource.PlayOneShot(m_voiceSwing[Random.Range(0, m_voiceSwing.Length)]);
		}
	}
	
	public void PlayElectro()
	{
		if (m_electro != null)
		{
			m_AudioSource.PlayOneShot(m_electro);
		}
	}
	
	public void PlayFurySound()
	{
		if (m_fury != null)
		{
			m_AudioSource.PlayOneShot(m_fury);
		}
	}
}
