/*
 * Plays music on this object's AudioSource and sets the overall sound volume. Music volume sets
 * the AudioSource volume, which ignores the listener, while sound volume sets
 * AudioListener.volume, so the two settings are independent; both are kept in PlayerPrefs with a
 * default of 1. PlayMusic loads a clip from Resources by name and remembers that name, so asking
 * for the track already playing does not restart it.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Managers/SoundManager")]
public class SoundManager : MonoBehaviour {
	public static SoundManager instance;
	
	private string m_CurrClip = string.Empty;
	private float m_SoundVol = 1.0f;
	private float m_MusicVol = 1.0f;
	
	#region Methods
	private void Awake() {
		instance = this;
		
		// Keeps the music on this source unaffected by SoundVol, which changes the listener
		// volume.
		audio.ignoreListenerVolume = true;
		
		// Goes through the setters, so the loaded values are applied to the audio and written back
		// to PlayerPrefs.
		MusicVol = PlayerPrefs.GetFloat ("m_MusicVol", 1f);
		SoundVol = PlayerPrefs.GetFloat ("m_SoundVol", 1f);
	}
	
	public float SoundVol {
		get {
			return m_SoundVol;
		}
		set {
			m_SoundVol = value;
			AudioListener.volume = m_SoundVol;
			PlayerPrefs.SetFloat("m_SoundVol", m_SoundVol);
		}
	}
	
	public float MusicVol {
		get {
			return m_MusicVol;
		}
		set {
			m_MusicVol = value;
			audio.volume = m_MusicVol;
			PlayerPrefs.SetFloat("m_MusicVol", m_MusicVol);
		}
	}
	
	public void StopAllMusic() {
		m_CurrClip = string.Empty;
		audio.clip = null;
		audio.Stop();
	}
	
	public void PauseMusic(bool _Pause) {
		// Does nothing when no clip is set, e.g. after StopAllMusic or a failed PlayMusic.
		if (audio.clip != null) {
			if (_Pause)
				audio.Pause();
			else
				audio.Play();
		}
	}
	
	public AudioClip PlayMusic(string _musName, bool _loop) {
        // Asking again for the current track returns the playing clip unchanged. A name that fails
        // to load stops the music, clears the remembered name and returns null.
        if (m_CurrClip != _musName) {
			AudioClip _musClip = (AudioClip)Resources.Load(_musName);
			if (_musClip != null) {
				m_CurrClip = _musName;
				
				audio.Stop();
				audio.loop = _loop;
				audio.clip = _musClip;
				audio.Play();
				return _musClip;
			} else {
				m_CurrClip = string.Empty;
				audio.clip = null;
				audio.Stop();
				
				return null;
			}
		}
		
		return audio.clip;
	}
	#endregion
}
