// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; each control is recorded
// for the host with its screen rect, and a click or typed keys reach the control under them.
using System.Collections.Generic;

namespace UnityEngine {
	public class GUI {
		public delegate void WindowFunction(int id);

		public static GUISkin skin;
		// Reset for each OnGUI call.
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static bool enabled = true;
		public static string tooltip = string.Empty;

		static readonly Stack<Vector2> s_groups = new Stack<Vector2>();

		internal static void Begin() {
			skin = new GUISkin();
			matrix = Matrix4x4.identity;
			enabled = true;
			tooltip = string.Empty;
			s_groups.Clear();
		}

		public static bool Button(Rect position, string text) {
			return Host.Draw("Button", new GUIContent(text), ToScreen(position), true);
		}

		/// <summary>
		/// The style is ignored in this stub, while Unity draws the button with it.
		/// </summary>
		public static bool Button(Rect position, GUIContent content, GUIStyle style) {
			return Host.Draw("Button", content, ToScreen(position), true);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Host.Draw("Label", new GUIContent(text), ToScreen(position), false);
		}

		public static void BeginGroup(Rect position, string text, GUIStyle style) {
			Vector2 o = Offset();
			s_groups.Push(new Vector2(o.x + position.x, o.y + position.y));
		}

		public static void EndGroup() {
			s_groups.Pop();
		}

		static Vector2 Offset() {
			return s_groups.Count > 0 ? s_groups.Peek() : new Vector2(0, 0);
		}

		// Group offset, then the matrix.
		internal static Rect ToScreen(Rect r) {
			Vector2 o = Offset();
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + o.x + r.width, r.y + o.y + r.height, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}
	}

	// Controls stack down the window; inside a horizontal group they sit side by side.
	public class GUILayout {
		const float Padding = 10, Gap = 4;
		static Rect s_window;
		static float s_x, s_y, s_rowHeight;
		static bool s_horizontal;

		public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text) {
			Host.Draw("Window", new GUIContent(text), GUI.ToScreen(clientRect), false);
			GUI.BeginGroup(clientRect, text, GUIStyle.none);
			s_window = clientRect;
			s_x = Padding;
			s_y = Padding;
			s_horizontal = false;
			func(id);
			GUI.EndGroup();
			return clientRect;
		}

		public static void Space(float pixels) {
			if (s_horizontal) s_x += pixels; else s_y += pixels;
		}

		public static void Label(string text) {
			Host.Draw("Label", new GUIContent(text), GUI.ToScreen(Next(GUI.skin.label, text)), false);
		}

		public static string TextField(string text) {
			return Host.TextField(text, GUI.ToScreen(Next(GUI.skin.label, text)));
		}

		/// <summary>
		/// Options such as ExpandWidth are ignored in this stub, while Unity applies them to the
		/// layout.
		/// </summary>
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) {
			return Host.Draw("Button", new GUIContent(text), GUI.ToScreen(Next(style, text)), true);
		}

		public static void BeginHorizontal() {
			s_horizontal = true;
			s_rowHeight = 0;
		}

		public static void EndHorizontal() {
			s_horizontal = false;
			s_x = Padding;
			s_y += s_rowHeight + Gap;
		}

		public static GUILayoutOption ExpandWidth(bool expand) {
			return new GUILayoutOption();
		}

		static Rect Next(GUIStyle style, string text) {
			Vector2 size = style.CalcSize(new GUIContent(text));
			float h = size.y + 6;
			if (s_horizontal) {
				Rect r = new Rect(s_x, s_y, size.x + 20, h);
				s_x += r.width + Gap;
				s_rowHeight = Mathf.Max(s_rowHeight, h);
				return r;
			}
			Rect full = new Rect(Padding, s_y, s_window.width - 2 * Padding, h);
			s_y += h + Gap;
			return full;
		}
	}

	public class GUILayoutOption {
	}

	public class GUISkin : Object {
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle[] customStyles = new GUIStyle[0];

		// A built-in or custom style by name, or null.
		public GUIStyle FindStyle(string styleName) {
			if (string.Equals(styleName, "button", System.StringComparison.OrdinalIgnoreCase)) return button;
			if (string.Equals(styleName, "label", System.StringComparison.OrdinalIgnoreCase)) return label;
			foreach (GUIStyle s in customStyles) {
				if (s.name == styleName) return s;
			}
			return null;
		}
	}

	public class GUIStyle {
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;

		internal static GUIStyle none { get { return new GUIStyle(); } }

		// About 0.6 of the font size a character, 1.3 a line; 14 when no size is set.
		public Vector2 CalcSize(GUIContent content) {
			float size = fontSize > 0 ? fontSize : 14;
			int chars = content.text == null ? 0 : content.text.Length;
			return new Vector2(chars * size * 0.6f + 8, size * 1.3f + 4);
		}

		// The current skin's style of that name.
		public static implicit operator GUIStyle(string str) {
			return GUI.skin.FindStyle(str) ?? new GUIStyle();
		}
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIContent {
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent(string text) {
			this.text = text;
		}

		public GUIContent(Texture image, string tooltip) {
			this.image = image;
			this.tooltip = tooltip;
		}
	}
}
