// Stand-in for the Unity engine (UnityEngine): touch input as on an Android phone, the mouse emulated from the first touch.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static List<Touch> s_Touches = new List<Touch>();
		static List<int> s_Fingers = new List<int>();	// the driver's id of each touch
		static List<KeyValuePair<int, Vector2?>> s_Queue = new List<KeyValuePair<int, Vector2?>>();

		// driver: screen pixels with the origin at the top left, as the host's listing prints them; applied at the next frame
		public static void TouchDown(int id, float x, float y) { s_Queue.Add(new KeyValuePair<int, Vector2?>(id, new Vector2(x, Screen.height - y))); }
		public static void TouchMove(int id, float x, float y) { TouchDown(id, x, y); }
		public static void TouchUp(int id) { s_Queue.Add(new KeyValuePair<int, Vector2?>(id, null)); }

		internal static void Reset() { s_Touches.Clear(); s_Fingers.Clear(); s_Queue.Clear(); }

		internal static void BeginFrame()
		{
			for (int i = s_Touches.Count - 1; i >= 0; i--)
			{
				if (s_Touches[i].phase == TouchPhase.Ended)
				{
					s_Touches.RemoveAt(i);
					s_Fingers.RemoveAt(i);
					continue;
				}
				Touch t = s_Touches[i];
				t.phase = TouchPhase.Stationary;
				s_Touches[i] = t;
			}
			List<int> changed = new List<int>();
			while (s_Queue.Count > 0 && !changed.Contains(s_Queue[0].Key))
			{
				KeyValuePair<int, Vector2?> e = s_Queue[0];
				s_Queue.RemoveAt(0);
				changed.Add(e.Key);
				int i = s_Fingers.IndexOf(e.Key);
				if (i < 0)
				{
					if (e.Value.HasValue)
					{
						s_Touches.Add(new Touch { position = e.Value.Value, phase = TouchPhase.Began });
						s_Fingers.Add(e.Key);
					}
					continue;
				}
				Touch touch = s_Touches[i];
				if (e.Value.HasValue)
				{
					touch.position = e.Value.Value;
					touch.phase = TouchPhase.Moved;
				}
				else
					touch.phase = TouchPhase.Ended;
				s_Touches[i] = touch;
			}
		}

		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static int touchCount { get { return s_Touches.Count; } }

		static bool First(TouchPhase phase) { return s_Touches.Count > 0 && s_Touches[0].phase == phase; }

		static Vector2 s_Mouse;

		public static Vector3 mousePosition { get { if (s_Touches.Count > 0) s_Mouse = s_Touches[0].position; return s_Mouse; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && First(TouchPhase.Began); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && First(TouchPhase.Ended); }
		public static bool GetMouseButton(int button) { return button == 0 && s_Touches.Count > 0 && !First(TouchPhase.Ended); }
		public static bool anyKey { get { return GetMouseButton(0); } }
		public static bool anyKeyDown { get { return GetMouseButtonDown(0); } }
	}
}
