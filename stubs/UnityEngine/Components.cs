// Stand-in for the Unity engine (UnityEngine): renderers, meshes, cameras, audio, animation and the web requests,
// plain: nothing is drawn or heard, but every component keeps the state the game sets and reads.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Vector2 mainTextureOffset;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTextureOffset = source.mainTextureOffset;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string property) { Color c; return m_Colors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetColor(string property, Color c) { m_Colors[property] = c; }
		public float GetFloat(string property) { float f; return m_Floats.TryGetValue(property, out f) ? f : 0; }
		public void SetFloat(string property, float f) { m_Floats[property] = f; }
	}

	public class Renderer : Component
	{
		Material m_Instance;

		public bool enabled = true;
		public Material sharedMaterial;

		// as in Unity, the first use makes the renderer its own copy of the shared material
		public Material material
		{
			get
			{
				if (m_Instance == null)
					sharedMaterial = m_Instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
				return m_Instance;
			}
			set { sharedMaterial = m_Instance = value; }
		}

		internal override void OnCloned() { m_Instance = null; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class ParticleEmitter : Component { public bool emit = true; }

	public class GUITexture : Behaviour { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];

		public void Clear()
		{
			vertices = new Vector3[0]; colors = new Color[0]; triangles = new int[0]; normals = new Vector3[0]; uv = new Vector2[0];
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }

		internal override void OnCloned() { m_Mesh = null; }
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;

		public TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes { get { return m_Bytes; } }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// orthographic cameras: the view's centre at the camera, orthographicSize half its height
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * aspect;
			return transform.position + transform.right * ((p.x / Screen.width * 2 - 1) * w)
				+ transform.up * ((p.y / Screen.height * 2 - 1) * h) + transform.forward * p.z;
		}
	}

	public class AudioClip : Object
	{
		float m_Length;

		public AudioClip(string name, float length) { this.name = name; m_Length = length; }
		public float length { get { return m_Length; } }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_Start;
		List<KeyValuePair<AudioClip, float>> m_OneShots = new List<KeyValuePair<AudioClip, float>>();

		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool ignoreListenerVolume;

		public bool isPlaying { get { return m_Playing && clip != null && (loop || Time.time - m_Start < clip.length); } }

		public void Play() { m_Playing = true; m_Start = Time.time; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (c != null)
				m_OneShots.Add(new KeyValuePair<AudioClip, float>(c, Time.time + c.length));
		}

		// driver: the one-shot sounds still sounding
		public List<AudioClip> oneShotsPlaying
		{
			get
			{
				m_OneShots.RemoveAll(s => s.Value <= Time.time);
				return m_OneShots.ConvertAll(s => s.Key);
			}
		}

		internal override void OnCloned() { m_OneShots = new List<KeyValuePair<AudioClip, float>>(); }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		float m_Length;

		public AnimationClip(string name, float length) { this.name = name; m_Length = length; }
		public float length { get { return m_Length; } }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float time, speed = 1, weight;
		public int layer;
		public WrapMode wrapMode;

		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		Dictionary<string, AnimationState> m_States;
		string m_Sampled;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (m_States == null)
				{
					m_States = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips)
						m_States[c.name] = new AnimationState { clip = c, name = c.name };
				}
				return m_States;
			}
		}

		public void AddClip(AnimationClip c, string newName)
		{
			clips.Add(c);
			m_States = null;
		}

		public AnimationClip clip { get { return clips.Count > 0 ? clips[0] : null; } }

		public AnimationState this[string n] { get { AnimationState s; return n != null && States.TryGetValue(n, out s) ? s : null; } }

		public bool IsPlaying(string n) { AnimationState s = this[n]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string n)
		{
			AnimationState s = this[n];
			if (s == null)
				return false;
			foreach (AnimationState o in States.Values)
				if (o != s && o.layer == s.layer)
					o.enabled = false;
			if (!s.enabled)
				s.time = 0;
			s.enabled = true;
			s.weight = 1;
			return true;
		}

		public void CrossFade(string n) { Play(n); }
		public void CrossFade(string n, float fadeLength) { Play(n); }

		public void Stop() { foreach (AnimationState s in States.Values) { s.enabled = false; s.time = 0; } }
		public void Stop(string n) { AnimationState s = this[n]; if (s != null) { s.enabled = false; s.time = 0; } }

		// the enabled clip on the highest layer, which shows over the lower ones
		AnimationState Top { get { AnimationState top = null; foreach (AnimationState s in States.Values) if (s.enabled && (top == null || s.layer > top.layer)) top = s; return top; } }

		// the pose a sample takes is the shown clip's; it stays when the clip is disabled again
		public void Sample() { if (Top != null) m_Sampled = Top.name; }

		// driver: the clip the model shows: the top one that plays, else the one last sampled
		public string ShownClip { get { return Top != null ? Top.name : m_Sampled; } }

		internal override void OnCloned() { m_States = null; }

		internal static void StepAll()
		{
			foreach (Animation a in FindObjectsOfType(typeof(Animation)))
				if (a.enabled)
					foreach (AnimationState s in a.States.Values)
						if (s.enabled)
						{
							s.time += Time.deltaTime * s.speed;
							WrapMode mode = s.wrapMode;
							if (s.time < s.length)
								continue;
							if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
								s.time = s.length > 0 ? Mathf.Repeat(s.time, s.length) : 0;
							else if (mode == WrapMode.ClampForever)
								s.time = s.length;
							else
							{
								s.enabled = false;
								s.time = 0;
							}
						}
		}
	}

	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// a real HTTP request, made in the background
	public sealed class WWW
	{
		static HttpClient s_Client = new HttpClient();
		volatile bool m_Done;
		volatile string m_Error, m_Text = "";

		public WWW(string url) { Run(() => s_Client.GetAsync(url)); }
		public WWW(string url, WWWForm form) { Run(() => s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields))); }

		void Run(Func<Task<HttpResponseMessage>> request)
		{
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response = await request();
					m_Text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e)
				{
					m_Error = e.Message;
				}
				m_Done = true;
			});
		}

		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public string text { get { return m_Done ? m_Text : ""; } }

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return System.Net.WebUtility.UrlDecode(s); }
	}
}
