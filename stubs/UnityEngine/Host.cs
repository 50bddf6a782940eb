// Stand-in for the Unity engine: the player loop, scenes, input and the host's controls.
// Nothing in the game calls Host; the example and the tests drive the engine through it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		// A control drawn in the last frame, in screen pixels (y down).
		public class Control {
			public string kind, text, tooltip;
			public Rect rect;
			public bool enabled;
		}

		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static List<Component> s_awakeQueue;
		static string s_pendingScene;
		internal static int _buildingPrefab;

		static List<Control> s_drawing = new List<Control>();
		static bool s_click;
		static int s_focus = -1;
		static string s_typed = "";
		static readonly HashSet<string> s_pressed = new HashSet<string>();

		public static List<Control> controls = new List<Control>();
		public static bool quit;

		public static void AddScene(string name, Action build) { s_scenes[name] = build; }

		// Destroys the scene's objects, then builds the named scene and wakes it.
		public static void LoadScene(string name) {
			Action build;
			if (!s_scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_objects.ToArray()) {
				if (go.transform._parent == null) DestroyNow(go);
			}
			s_destroyQueue.Clear();
			Physics.Clear();
			s_focus = -1;
			s_awakeQueue = new List<Component>();
			build();
			List<Component> woken = s_awakeQueue;
			s_awakeQueue = null;
			foreach (Component c in woken) Wake(c);
		}

		// Objects made by build are prefabs: out of the frame loop until Instantiate copies them.
		public static T Prefab<T>(Func<T> build) {
			_buildingPrefab++;
			try {
				return build();
			} finally {
				_buildingPrefab--;
			}
		}

		public static void SetScreen(int width, int height) {
			Screen.width = width;
			Screen.height = height;
		}

		public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }

		// The click lands in the next frame.
		public static void Click(float x, float y) {
			MoveMouse(x, y);
			s_click = true;
		}

		// Clicks the centre of the control drawn last frame with that text or tooltip.
		public static bool Click(string text) {
			Control c = controls.FindLast(k => k.text == text || k.tooltip == text);
			if (c == null) return false;
			Click(c.rect.x + c.rect.width / 2, Screen.height - (c.rect.y + c.rect.height / 2));
			return true;
		}

		// Keys for the focused text field in the next frame; '\b' is a backspace.
		public static void Type(string text) { s_typed += text; }
		public static void Press(string button) { s_pressed.Add(button); }
		internal static bool Pressed(string button) { return s_pressed.Contains(button); }

		public static void Run(float seconds, float frameTime) {
			for (float t = 0; t < seconds - frameTime / 2; t += frameTime) Frame(frameTime);
		}

		// One frame: Start, triggers, Update, LateUpdate, OnGUI, then destruction and scene loads.
		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.enabled && !b._started && !b._destroyed) {
					b._started = true;
					Call(b, "Start");
				}
			}
			Physics.Step();
			foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" }) {
				foreach (MonoBehaviour b in Behaviours()) {
					if (!b.enabled || !b._started || b._destroyed) continue;
					if (message == "OnGUI") GUI.Begin();
					Call(b, message);
				}
			}
			controls = s_drawing;
			s_drawing = new List<Control>();
			s_click = false;
			s_typed = "";
			s_pressed.Clear();
			while (s_destroyQueue.Count > 0) {
				Object o = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			if (s_pendingScene != null) {
				string scene = s_pendingScene;
				s_pendingScene = null;
				LoadScene(scene);
			}
		}

		// The scene's objects, active or not.
		public static List<GameObject> Objects() {
			return s_objects.FindAll(go => !go._destroyed);
		}

		internal static IEnumerable<GameObject> LiveObjects() {
			return s_objects.FindAll(go => !go._destroyed && go.activeInHierarchy);
		}

		static List<MonoBehaviour> Behaviours() {
			return LiveComponents<MonoBehaviour>().FindAll(b => b._awoken);
		}

		internal static List<T> LiveComponents<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (GameObject go in LiveObjects()) {
				foreach (Component c in go._components) {
					if (c is T) list.Add((T)c);
				}
			}
			return list;
		}

		internal static void Register(GameObject go) {
			if (!go._prefab) s_objects.Add(go);
		}

		// Awake comes when a live component comes into being; a scene's wait until it is built.
		internal static void Added(Component c) {
			if (c.gameObject._prefab) return;
			if (s_awakeQueue != null) s_awakeQueue.Add(c); else Wake(c);
		}

		static void Wake(Component c) {
			if (c._awoken || c._destroyed) return;
			c._awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake");
		}

		internal static void ScheduleLoad(string name) { s_pendingScene = name; }

		internal static void Destroy(Object o) {
			if (o != null && !s_destroyQueue.Contains(o)) s_destroyQueue.Add(o);
		}

		static void DestroyNow(Object o) {
			if (o._destroyed || o is Transform) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null) {
				foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component k in go._components.ToArray()) {
					if (k._awoken && k is MonoBehaviour) Call(k, "OnDestroy");
				}
				foreach (Component k in go._components) k._destroyed = true;
				go.transform.SetParent(null);
				s_objects.Remove(go);
			} else if (c != null) {
				if (c._awoken && c is MonoBehaviour) Call(c, "OnDestroy");
				c.gameObject._components.Remove(c);
			}
			o._destroyed = true;
		}

		// A copy of the whole GameObject of original, with its children. Each component is new, with
		// the public fields of a script copied (all fields of a built-in one); references into the
		// copied tree point at the copy.
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(root, null, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			copy.name = root.name + "(Clone)";
			if (position.HasValue) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			foreach (Object o in new List<Object>(map.Values)) {
				if (o is Component) Added((Component)o);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject go, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(go.name, false);
			copy.layer = go.layer;
			copy.active = go.active;
			map[go] = copy;
			map[go.transform] = copy.transform;
			copy.transform.SetParent(parent);
			for (int i = 1; i < go._components.Count; i++) {
				map[go._components[i]] = copy.Add((Component)Activator.CreateInstance(go._components[i].GetType(), true), false);
			}
			foreach (Transform child in go.transform._children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				bool builtIn = t.Assembly == typeof(Component).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || !builtIn && !f.IsPublic) continue;
					object value = f.GetValue(from);
					Object mapped;
					if (value is Object && map.TryGetValue((Object)value, out mapped)) value = mapped;
					f.SetValue(to, value);
				}
			}
		}

		// Calls a message on every script of one object; true when one received it.
		internal static bool Send(GameObject go, string name, bool hasArg, object arg) {
			bool received = false;
			foreach (Component c in go._components.ToArray()) {
				if (!(c is MonoBehaviour)) continue;
				MethodInfo m = Find(c.GetType(), name, hasArg, arg);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) args[i] = i == 0 && hasArg ? arg : ps[i].DefaultValue;
				m.Invoke(c, args);
				received = true;
			}
			return received;
		}

		// The most derived method of that name whose first parameter takes the argument.
		static MethodInfo Find(Type type, string name, bool hasArg, object arg) {
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					bool fits = hasArg
						? ps.Length > 0 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))
						: ps.Length == 0 || ps[0].HasDefaultValue;
					for (int i = 1; i < ps.Length; i++) fits &= ps[i].HasDefaultValue;
					if (fits) return m;
				}
			}
			return null;
		}

		static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

		static void Call(Component c, string name) {
			MethodInfo m;
			if (!s_messages.TryGetValue((c.GetType(), name), out m)) {
				m = Find(c.GetType(), name, false, null);
				s_messages[(c.GetType(), name)] = m;
			}
			if (m != null) m.Invoke(c, new object[m.GetParameters().Length]);
		}

		// Records a control; a clickable one returns true when this frame's click lands on it.
		internal static bool Draw(string kind, GUIContent content, Rect rect, bool clickable) {
			s_drawing.Add(new Control { kind = kind, text = content.text, tooltip = content.tooltip, rect = rect, enabled = GUI.enabled });
			bool over = rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
			if (over && !string.IsNullOrEmpty(content.tooltip)) GUI.tooltip = content.tooltip;
			if (clickable && over && s_click && GUI.enabled) {
				s_click = false;
				s_focus = -1;
				return true;
			}
			return false;
		}

		// A clicked text field takes the keyboard; typed keys edit the focused one.
		internal static string TextField(string text, Rect rect) {
			int id = s_drawing.Count;
			if (Draw("TextField", new GUIContent(text), rect, true)) s_focus = id;
			if (s_focus == id && s_typed.Length > 0) {
				foreach (char k in s_typed) {
					if (k != '\b') text += k;
					else if (text.Length > 0) text = text.Substring(0, text.Length - 1);
				}
				s_typed = "";
				s_drawing[id].text = text;
			}
			return text;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen {
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public static class Input {
		public static Vector3 mousePosition { get; internal set; }

		// True in the frame the host pressed the button.
		public static bool GetButtonDown(string buttonName) { return Host.Pressed(buttonName); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform {
		OSXWebPlayer,
		WindowsWebPlayer,
		LinuxPlayer,
	}

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void Quit() { Host.quit = true; }

		// At the end of the frame.
		public static void LoadLevel(string name) { Host.ScheduleLoad(name); }
	}
}
