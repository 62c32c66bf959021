/*
 * Plays three one-shot cutscenes: begin, boss and end. Each Play method sends PlayMovie with the
 * movie name and a callback, then clears the name so that scene can play at most once. The
 * PlayMovie coroutine blanks the loading screen and pauses the music, plays the movie full screen
 * outside the editor, hides the loading screen, runs the callback and resumes the music.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Managers/MovieManager")]
public class MovieManager : MonoBehaviour {
	public string m_Begin;
	public string m_Boss;
	public string m_End;
	
	private PlayArgs m_Current;
	
	private class PlayArgs {
		public PlayArgs(string _MovieName, Delegate _Delegate){
			this.MovieName = _MovieName;
			this.Delegate = _Delegate;
		}
		
		public string MovieName { get; private set; }
		public Delegate Delegate { get; private set; }
	}
	#region Public properties and delegates
	public bool IsPlaying { get { return m_Current != null; } }
	
	public delegate void Delegate();
	#endregion

	#region Methods
	private void Awake () {
		gameObject.AddComponent (typeof (AudioSource));
	}
	
	private void OnGUI() {
		if (!GUIManager.instance.PrepareGUI(0))
			return;
	}
	
	public void PlayBeginScene(Delegate _Finish) {
		// The callback runs only when a movie is started, so on a second call with the name
		// already cleared, the caller's follow-up never happens.
		if (m_Begin != null)
			SendMessage ("PlayMovie", new PlayArgs(m_Begin, _Finish));
		m_Begin = null;
	}
	
	public void PlayBossScene(Delegate _Finish) {
		if(m_Boss != null)
			SendMessage ("PlayMovie", new PlayArgs(m_Boss, _Finish));
		m_Boss = null;
	}
	
	public void PlayEndScene(Delegate _Finish) {
		if (m_End != null)
			SendMessage("PlayMovie", new PlayArgs(m_End, _Finish));
		m_End = null;
	}
	
	private IEnumerator PlayMovie(PlayArgs _Args) {
		GUIManager.instance.BlankLoadingScreen ();
		SoundManager.instance.PauseMusic(true);
		
		// One frame passes between blanking the screen and playback, and another after playback
		// before the loading screen is hidden.
		yield return null;
		
		// In the editor the movie is skipped, but the callback and the music resume still run.
		if (!Application.isEditor)
			Handheld.PlayFullScreenMovie (_Args.MovieName, Color.black, FullScreenMovieControlMode.CancelOnInput);
		
		yield return null;
		
		GUIManager.instance.HideLoadingScreen ();
		
		if (_Args.Delegate != null)
			_Args.Delegate ();
		
		SoundManager.instance.PauseMusic(false);
	}
	#endregion
}
