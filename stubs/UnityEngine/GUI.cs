// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (IMGUI) with its Layout, input and Repaint passes,
// and the listing of what the last Repaint drew.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Layout, Used }

	public class Event
	{
		public static Event current { get; internal set; }
		public EventType type;
		public Vector2 mousePosition;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public class GUIContent
	{
		public static GUIContent none { get { return new GUIContent(); } }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public TextAnchor alignment;
		public bool wordWrap;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			font = other.font;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
		}

		public static GUIStyle none { get { return new GUIStyle(); } }

		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in customStyles)
				if (s.name == styleName)
					return s;
			Debug.LogError("Unable to find style '" + styleName + "' in skin");
			return null;
		}
	}

	public static class GUI
	{
		// one line of the listing: what was drawn, where on the screen, with which text
		public class Item
		{
			public string kind, text;
			public Rect rect;
			public float alpha = 1;
			public override string ToString() { return kind + " " + rect + (string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", "\\n") + "\"") + (alpha < 1 ? " alpha " + alpha.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : ""); }
		}

		static GUISkin s_DefaultSkin = new GUISkin();
		static GUISkin s_Skin;
		static List<Item> s_Drawn = new List<Item>(), s_Drawing = new List<Item>();
		static Vector2 s_Offset;
		static object s_Owner;
		static int s_Id, s_Hot = -1, s_Focus = -1;
		static string s_Typed;
		static object s_HotOwner, s_FocusOwner;

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color contentColor = Color.white;
		public static Color color = Color.white;
		public static int depth;

		public static GUISkin skin { get { return s_Skin ?? s_DefaultSkin; } set { s_Skin = value; } }

		// driver: what the last Repaint showed
		public static List<Item> LastFrame { get { return new List<Item>(s_Drawn); } }

		// driver: the touch keyboard hands back this text to the text field that has the focus
		public static void TypeText(string text) { s_Typed = text; }

		internal static void Reset() { s_Drawn.Clear(); s_Hot = s_Focus = -1; s_Typed = null; s_Skin = null; }

		internal static void RunFrame(List<MonoBehaviour> behaviours)
		{
			List<EventType> events = new List<EventType> { EventType.Layout };
			Touch[] touches = Input.touches;
			if (touches.Length > 0)
			{
				TouchPhase p = touches[0].phase;
				if (p == TouchPhase.Began)
					events.Add(EventType.MouseDown);
				else if (p == TouchPhase.Moved)
					events.Add(EventType.MouseDrag);
				else if (p == TouchPhase.Ended)
					events.Add(EventType.MouseUp);
			}
			events.Add(EventType.Repaint);
			Vector3 mouse = Input.mousePosition;
			foreach (EventType type in events)
			{
				s_Drawing.Clear();
				Event.current = new Event { type = type, mousePosition = new Vector2(mouse.x, Screen.height - mouse.y) };
				foreach (MonoBehaviour b in behaviours)
				{
					if (b.m_Destroyed || !b.enabled || !b.gameObject.activeInHierarchy)
						continue;
					matrix = Matrix4x4.identity;
					contentColor = color = Color.white;
					s_Offset = new Vector2(0, 0);
					s_Owner = b;
					s_Id = 0;
					Engine.Call(b, "OnGUI");
				}
				if (type == EventType.Repaint)
					s_Drawn = new List<Item>(s_Drawing);
				if (type == EventType.MouseUp)
					s_Hot = -1;
			}
			matrix = Matrix4x4.identity;
		}

		static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + s_Offset.x, r.y + s_Offset.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + s_Offset.x + r.width, r.y + s_Offset.y + r.height, 0));
			return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
		}

		static void Draw(string kind, Rect r, string text)
		{
			if (Event.current != null && Event.current.type == EventType.Repaint)
				s_Drawing.Add(new Item { kind = kind, rect = ToScreen(r), text = text, alpha = color.a });
		}

		static bool Under(Rect r) { return ToScreen(r).Contains(Event.current.mousePosition); }

		// a control grabbed by the touch that began inside it; true while that touch is its own
		static bool Grab(Rect r, int id)
		{
			EventType t = Event.current.type;
			if (t == EventType.MouseDown && Under(r))
			{
				s_Hot = id;
				s_HotOwner = s_Owner;
				Event.current.type = EventType.Used;
			}
			return s_Hot == id && s_HotOwner == s_Owner;
		}

		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Draw("Label", position, style != null ? style.name : ""); }

		public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(position, text); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton(position, style != null ? style.name : ""); }

		static bool DoButton(Rect r, string text)
		{
			int id = ++s_Id;
			Draw("Button", r, text);
			bool hot = Grab(r, id);
			if (hot && Event.current.type == EventType.MouseUp)
			{
				Event.current.type = EventType.Used;
				return Under(r);
			}
			return false;
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			int id = ++s_Id;
			if (Grab(position, id) && Event.current.type == EventType.MouseUp)
			{
				s_Focus = id;
				s_FocusOwner = s_Owner;
			}
			bool focused = s_Focus == id && s_FocusOwner == s_Owner;
			if (s_Typed != null && (focused || s_Focus < 0) && Event.current.type == EventType.Layout)
			{
				text = s_Typed;
				s_Typed = null;
			}
			Draw("TextField", position, text);
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			int id = ++s_Id;
			Draw("Slider", position, value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			EventType t = Event.current.type;
			if (Grab(position, id) && (t == EventType.MouseDown || t == EventType.MouseDrag || t == EventType.MouseUp))
			{
				Rect r = ToScreen(position);
				float f = Mathf.Clamp01((Event.current.mousePosition.x - r.x) / r.width);
				return leftValue + f * (rightValue - leftValue);
			}
			return value;
		}

		public delegate void WindowFunction(int id);

		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
		{
			Draw("Window", clientRect, style != null ? style.name : "");
			Vector2 old = s_Offset;
			s_Offset = new Vector2(old.x + clientRect.x, old.y + clientRect.y);
			try { func(id); }
			finally { s_Offset = old; }
			return clientRect;
		}

		public static void BringWindowToFront(int id) { }

		public static void DrawTexture(Rect position, Texture image, ScaleMode mode)
		{
			if (image != null)
				Draw("Texture", position, image.name);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
			if (image != null)
				Draw("Texture", position, image.name);
		}
	}
}
