// Stand-in for the Unity engine: render and art types. Nothing is drawn; they hold what the
// scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		public Material material {
			// Unity's getter gives a per-renderer copy of the material. This stub returns the
			// shared one itself.
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;

		public Mesh mesh {
			// Unity's getter returns a copy. This stub returns sharedMesh.
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		List<int[]> _triangles = new List<int[]> { new int[0] };

		public int subMeshCount { get { return _triangles.Count; } }

		public int[] GetTriangles(int submesh) { return _triangles[submesh]; }

		// A new submesh when submesh is one past the last.
		public void SetTriangles(int[] triangles, int submesh) {
			if (submesh == _triangles.Count) _triangles.Add(triangles); else _triangles[submesh] = triangles;
		}
	}

	public class Material : Object {
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Animation : Behaviour {
		List<AnimationClip> _clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;

		// The state of a clip of this animation, or null.
		public AnimationState this[string name] {
			get {
				if (_states == null) _states = new Dictionary<string, AnimationState>();
				if (!_states.ContainsKey(name) && _clips.Exists(c => c.name == name)) _states[name] = new AnimationState();
				AnimationState state;
				_states.TryGetValue(name, out state);
				return state;
			}
		}

		public void AddClip(AnimationClip clip, string newName) {
			clip.name = newName;
			_clips = new List<AnimationClip>(_clips) { clip };
		}

		// Makes that clip the one playing.
		public void CrossFade(string animation) {
			AnimationClip next = _clips.Find(c => c.name == animation);
			if (next) clip = next;
		}
	}

	public class AnimationState {
		public float time;
		public float speed = 1;
	}

	public class AnimationClip : Object {
		public float length = 1;
		public float frameRate = 30;
		public WrapMode wrapMode;
	}

	public enum WrapMode {
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	// The editor's drawing: nothing to do here.
	public static class Gizmos {
		public static Color color;

		public static void DrawCube(Vector3 center, Vector3 size) {
		}

		public static void DrawSphere(Vector3 center, float radius) {
		}

		public static void DrawWireSphere(Vector3 center, float radius) {
		}
	}
}
