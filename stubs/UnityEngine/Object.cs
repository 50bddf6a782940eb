// Stand-in for the Unity engine: objects, game objects, components, transforms and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int s_nextId;
		internal readonly int _id = ++s_nextId;
		internal bool _destroyed;
		string _name = "";

		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

		// A destroyed object compares equal to null, as in Unity.
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return _id; }

		public static Object Instantiate(Object original) {
			return Host.Clone(original, null, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Host.Clone(original, position, rotation);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			Host.Destroy(obj);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> _components = new List<Component>();
		internal bool _prefab;
		public int layer;
		public bool active = true;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, Host._buildingPrefab > 0) {
		}

		internal GameObject(string name, bool prefab) {
			this.name = name;
			_prefab = prefab;
			Host.Register(this);
			Add(new Transform(), false);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		internal bool activeInHierarchy {
			get { return active && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); }
		}

		internal Component Add(Component c, bool awake) {
			c._gameObject = this;
			_components.Add(c);
			if (awake) {
				Host.Added(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Add((Component)Activator.CreateInstance(type, true), true); }
		// Unity 4 takes a built-in component's name.
		public Component AddComponent(string className) { return AddComponent(typeof(Object).Assembly.GetType("UnityEngine." + className)); }

		public Component GetComponent(Type type) {
			foreach (Component c in _components) {
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(string type) {
			foreach (Component c in _components) {
				if (c.GetType().Name == type) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// This object first, then its children depth first; active objects only.
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject go in SelfAndChildren()) {
				foreach (Component c in go._components) {
					if (c is T) found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		internal List<GameObject> SelfAndChildren() {
			List<GameObject> list = new List<GameObject>();
			if (activeInHierarchy) {
				list.Add(this);
				foreach (Transform child in transform._children) {
					list.AddRange(child.gameObject.SelfAndChildren());
				}
			}
			return list;
		}

		public void BroadcastMessage(string methodName, object value) { Broadcast(methodName, true, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Broadcast(methodName, false, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Broadcast(methodName, true, value, options); }

		void Broadcast(string methodName, bool hasArg, object arg, SendMessageOptions options) {
			bool received = false;
			foreach (GameObject go in SelfAndChildren()) {
				received |= Host.Send(go, methodName, hasArg, arg);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object {
		internal GameObject _gameObject;
		internal bool _awoken, _started;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name {
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}
		public bool active {
			get { return _gameObject.active; }
			set { _gameObject.active = value; }
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return _gameObject.GetComponentsInChildren<T>(); }
		public void BroadcastMessage(string methodName, object value) { _gameObject.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	public class Transform : Component {
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> _children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Keeps the world position and rotation, as Unity does.
		public Transform parent {
			get { return _parent; }
			// Unity also adjusts localScale to keep the world scale when the parent changes. This
			// stub leaves localScale as it is.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParent(Transform parent) {
			if (_parent != null) _parent._children.Remove(this);
			_parent = parent;
			if (parent != null) parent._children.Add(this);
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.localToWorldMatrix.MultiplyPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint(value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		internal Vector3 lossyScale {
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		// A direct child by name.
		public Transform FindChild(string name) {
			// A name containing slashes is not followed as a path here, unlike Unity's Find.
			foreach (Transform child in _children) {
				if (child.name == name) return child;
			}
			return null;
		}
	}

	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver,
	}

	public class ExecuteInEditMode : Attribute {
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}
}
