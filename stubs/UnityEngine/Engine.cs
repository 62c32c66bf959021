// Stand-in for the Unity engine (UnityEngine): the player loop and the driver surface that the host and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Pending
		{
			public MonoBehaviour owner; public string method; public float time;
			public Pending(MonoBehaviour o, string m, float t) { owner = o; method = m; time = t; }
		}

		internal class Routine
		{
			public MonoBehaviour owner; public string method; public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait; public float until; public Coroutine handle;
		}

		internal static List<GameObject> s_Roots = new List<GameObject>();
		internal static List<Object> s_Destroy = new List<Object>();
		internal static List<Pending> s_Invokes = new List<Pending>();
		internal static List<Routine> s_Coroutines = new List<Routine>();
		internal static bool s_BuildingTemplate;
		static List<Component> s_Sleeping;
		static List<string[]> s_Loads = new List<string[]>();
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static Dictionary<string, Func<Object>> s_ResourceMakers = new Dictionary<string, Func<Object>>();
		static Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		public static bool QuitRequested { get; internal set; }
		public static Action<string> SceneLoaded;

		// ---- driver surface ----

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

		// the project's Script Execution Order: lower first, the rest at 0
		public static void SetExecutionOrder(Type type, int order) { s_Order[type] = order; }
		static Dictionary<Type, int> s_Order = new Dictionary<Type, int>();

		// the maker runs once, at the first Load; what it makes is an inactive template
		public static void RegisterResource(string path, Func<Object> make) { s_ResourceMakers[path] = make; s_Resources.Remove(path); }

		public static void Reset()
		{
			foreach (GameObject go in new List<GameObject>(s_Roots))
				DestroyNow(go);
			s_Roots.Clear(); s_Destroy.Clear(); s_Invokes.Clear(); s_Coroutines.Clear(); s_Loads.Clear();
			s_Scenes.Clear(); s_ResourceMakers.Clear(); s_Resources.Clear();
			QuitRequested = false; Application.loadedLevelName = null;
			Time.Reset(); Input.Reset(); GUI.Reset();
		}

		public static void LoadFirstScene(string name) { s_Loads.Add(new[] { name, "single" }); ProcessLoads(); }

		// one frame of the player loop
		public static void Step()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.m_Started && Runs(b))
				{
					b.m_Started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_Started && Runs(b))
					Call(b, "Update");
			RunInvokes();
			RunCoroutines();
			Physics.Step();
			Animation.StepAll();
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_Started && Runs(b))
					Call(b, "LateUpdate");
			GUI.RunFrame(Behaviours().FindAll(b => Runs(b) && FindMethod(b.GetType(), "OnGUI") != null));
			EndOfFrame();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds && !QuitRequested; t += Time.s_Step)
				Step();
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in new List<GameObject>(s_Roots))
				all.AddRange(Hierarchy(root));
			return all;
		}

		// ---- loop internals ----

		static bool Runs(MonoBehaviour b) { return !b.m_Destroyed && b.m_Awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in AllObjects())
				foreach (Component c in go.m_Components)
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
			int o;
			return new List<MonoBehaviour>(System.Linq.Enumerable.OrderBy(list, b => s_Order.TryGetValue(b.GetType(), out o) ? o : 0));
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(go.transform, list);
			return list;
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in new List<Transform>(t.m_Children))
				Collect(c, list);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
			s_Methods[key] = found;
			return found;
		}

		internal static bool Call(Component c, string name) { return Call(c, name, null, false); }

		static bool Call(Component c, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null || c.m_Destroyed)
				return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour)
					StartCoroutine((MonoBehaviour)c, (IEnumerator)result, name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (Component c in new List<Component>(go.m_Components))
				if (c is MonoBehaviour)
					any |= Call(c, name, arg, true);
			return any;
		}

		// a new component, or one whose object became active, wakes: Awake, then OnEnable
		internal static void Woken(Component c)
		{
			if (s_Sleeping != null)
			{
				s_Sleeping.Add(c);
				return;
			}
			Wake(c);
		}

		static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.m_Awoken || b.m_Destroyed || !b.gameObject.activeInHierarchy)
				return;
			b.m_Awoken = true;
			Call(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy)
				Call(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool before)
		{
			bool now = go.activeInHierarchy;
			if (before == now || go.m_Template)
				return;
			foreach (GameObject g in Hierarchy(go))
				foreach (Component c in new List<Component>(g.m_Components))
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || (g != go && !g.m_Active))
						continue;
					if (now)
					{
						if (!b.m_Awoken)
							Woken(b);
						else if (b.enabled)
							Call(b, "OnEnable");
					}
					else if (b.m_Awoken && b.enabled)
					{
						Call(b, "OnDisable");
						s_Coroutines.RemoveAll(r => r.owner == b);
					}
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in new List<Transform>(go.transform.m_Children))
					DestroyNow(child.gameObject);
				foreach (Component c in new List<Component>(go.m_Components))
					if (!(c is Transform))
						DestroyNow(c);
				if (go.transform.m_Parent != null)
					go.transform.m_Parent.m_Children.Remove(go.transform);
				s_Roots.Remove(go);
				go.m_Destroyed = true;
				go.transform.m_Destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform)
			{
				DestroyNow(comp.gameObject);
				return;
			}
			if (comp != null)
			{
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null && b.m_Awoken)
				{
					if (b.enabled && b.gameObject.activeInHierarchy)
						Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				comp.m_GameObject.m_Components.Remove(comp);
				s_Invokes.RemoveAll(p => p.owner == comp);
				s_Coroutines.RemoveAll(r => r.owner == comp);
			}
			obj.m_Destroyed = true;
		}

		static void EndOfFrame()
		{
			List<Object> list = new List<Object>(s_Destroy);
			s_Destroy.Clear();
			foreach (Object o in list)
				DestroyNow(o);
			ProcessLoads();
		}

		internal static void QueueLoad(string name, bool additive) { s_Loads.Add(new[] { name, additive ? "additive" : "single" }); }

		static void ProcessLoads()
		{
			while (s_Loads.Count > 0)
			{
				string[] load = s_Loads[0];
				s_Loads.RemoveAt(0);
				Action build;
				if (!s_Scenes.TryGetValue(load[0], out build))
				{
					Debug.LogError("Level '" + load[0] + "' could not be loaded");
					continue;
				}
				if (load[1] == "single")
				{
					foreach (GameObject go in new List<GameObject>(s_Roots))
						if (!go.m_Keep)
							DestroyNow(go);
					s_Invokes.RemoveAll(p => p.owner.m_Destroyed);
					Application.loadedLevelName = load[0];
				}
				if (SceneLoaded != null)
					SceneLoaded(load[0]);
				List<Component> woken = s_Sleeping = new List<Component>();
				try { build(); }
				finally { s_Sleeping = null; }
				foreach (Component c in woken)
					Wake(c);
			}
		}

		static void RunInvokes()
		{
			List<Pending> due = s_Invokes.FindAll(p => p.time <= Time.time);
			due.Sort((a, b) => a.time.CompareTo(b.time));
			foreach (Pending p in due)
			{
				if (!s_Invokes.Remove(p) || p.owner.m_Destroyed)
					continue;
				Call(p.owner, p.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Routine r = new Routine();
			r.owner = owner; r.method = method; r.handle = new Coroutine();
			r.handle.m_Routine = routine;
			r.stack.Push(routine);
			s_Coroutines.Add(r);
			Advance(r);
			return r.handle;
		}

		static bool Waiting(Routine r)
		{
			if (r.wait is WaitForSeconds)
				return Time.time < r.until;
			if (r.wait is WWW)
				return !((WWW)r.wait).isDone;
			if (r.wait is Coroutine)
				return !((Coroutine)r.wait).m_Done;
			return false;
		}

		static void RunCoroutines()
		{
			foreach (Routine r in new List<Routine>(s_Coroutines))
				if (s_Coroutines.Contains(r) && !Waiting(r))
					Advance(r);
		}

		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				bool more;
				try { more = r.stack.Peek().MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					r.stack.Clear();
					break;
				}
				if (!more)
				{
					r.stack.Pop();
					continue;
				}
				object y = r.stack.Peek().Current;
				if (y is IEnumerator)
				{
					r.stack.Push((IEnumerator)y);
					continue;
				}
				r.wait = y;
				if (y is WaitForSeconds)
					r.until = Time.time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
			r.handle.m_Done = true;
			s_Coroutines.Remove(r);
		}

		internal static Object LoadResource(string path)
		{
			Object o;
			if (s_Resources.TryGetValue(path, out o))
				return o;
			Func<Object> make;
			if (!s_ResourceMakers.TryGetValue(path, out make))
				return null;
			bool was = s_BuildingTemplate;
			s_BuildingTemplate = true;
			try { o = make(); }
			finally { s_BuildingTemplate = was; }
			s_Resources[path] = o;
			return o;
		}

		// ---- Instantiate: a deep clone of the hierarchy, references inside it pointed at the clones ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null)
				return original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> woken = s_Sleeping = new List<Component>();
			GameObject copy;
			try
			{
				copy = CopyObjects(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally { s_Sleeping = null; }
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			foreach (Component c in woken)
				Wake(c);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			bool was = s_BuildingTemplate;
			s_BuildingTemplate = false;
			GameObject go = new GameObject(source.name);
			s_BuildingTemplate = was;
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_Active = source.m_Active;
			if (parent != null)
			{
				s_Roots.Remove(go);
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				map[c] = n;
				s_Sleeping.Add(n);
			}
			foreach (Transform child in source.transform.m_Children)
				CopyObjects(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			bool engine = src.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "m_Awoken" || f.Name == "m_Started")
						continue;
					if (engine || f.IsPublic)
						f.SetValue(dst, CopyValue(f.GetValue(src), map, engine));
				}
			if (src is Behaviour && !((Behaviour)src).enabled)
				((Behaviour)dst).enabled = false;
			dst.OnCloned();
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool shallow)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate)
				return v;
			object mapped;
			if (v is Object)
				return map.TryGetValue(v, out mapped) ? mapped : v;
			if (shallow && !(v is IList))
				return v;
			if (v is Array)
			{
				Array a = (Array)v, n = Array.CreateInstance(v.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(CopyValue(a.GetValue(i), map, false), i);
				return n;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v)
					n.Add(CopyValue(e, map, false));
				return n;
			}
			if (v is IDictionary)
				return Activator.CreateInstance(v.GetType());
			if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && !v.GetType().IsValueType)
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(n, CopyValue(f.GetValue(v), map, false));
				return n;
			}
			return v;
		}
	}

	public static class Time
	{
		internal static float s_Step = 1f / 30f;
		static float s_Time, s_Delta;
		static System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();

		public static float timeScale = 1f;
		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_Delta; } }
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
		public static int frameCount { get; private set; }

		// driver: the fixed frame step in seconds
		public static float frameStep { get { return s_Step; } }

		internal static void Advance()
		{
			s_Delta = s_Step * timeScale;
			s_Time += s_Delta;
			frameCount++;
		}

		internal static void Reset() { s_Time = 0; s_Delta = 0; timeScale = 1; frameCount = 0; }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = 60;
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
	}

	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode)
		{
			Debug.Log("Movie: " + path);
			return true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path); }
		public static Object Load(string path, Type type)
		{
			Object o = Engine.LoadResource(path);
			if (o is GameObject && typeof(Component).IsAssignableFrom(type))
				return ((GameObject)o).GetComponent(type);
			return type.IsInstanceOfType(o) ? o : null;
		}
		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string s_Path = "PlayerPrefs.json";

		// driver: the file the preferences are kept in
		public static string path { get { return s_Path; } set { s_Path = value; s_Values = null; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
					s_Values = System.IO.File.Exists(s_Path)
						? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(s_Path))
						: new Dictionary<string, string>();
				return s_Values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			System.IO.File.WriteAllText(s_Path, System.Text.Json.JsonSerializer.Serialize(s_Values));
		}

		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int def) { int v; return int.TryParse(Get(key), out v) ? v : def; }
		public static float GetFloat(string key, float def)
		{
			float v;
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : def;
		}
		public static string GetString(string key, string def) { return Get(key) ?? def; }
		public static bool HasKey(string key) { return Get(key) != null; }
		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				System.IO.File.WriteAllText(s_Path, System.Text.Json.JsonSerializer.Serialize(s_Values));
		}
	}
}
