// Stand-in for the Unity engine: colliders, triggers, ray casts and the camera. Nothing is
// simulated: shapes follow their transforms, boxes as axis-aligned bounds.
using System.Collections.Generic;

namespace UnityEngine {
	public abstract class Collider : Component {
		public bool isTrigger;

		public abstract Bounds bounds { get; }
		internal abstract bool Overlaps(Collider other);
		// Distance along the ray to the shape, or -1 when it misses.
		internal abstract float Cast(Ray ray);
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		public Vector3 center;

		// The world box around the eight transformed corners.
		public override Bounds bounds {
			get {
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 hi = -lo;
				for (int i = 0; i < 8; i++) {
					Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1));
					Vector3 p = m.MultiplyPoint(corner);
					lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
					hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}

		internal override bool Overlaps(Collider other) {
			if (other is SphereCollider) return other.Overlaps(this);
			Bounds a = bounds, b = other.bounds;
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
				&& a.min.z <= b.max.z && b.min.z <= a.max.z;
		}

		// Slab test against the world box.
		internal override float Cast(Ray ray) {
			Bounds b = bounds;
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1e-8f) {
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		public Vector3 center;

		Vector3 worldCenter { get { return transform.localToWorldMatrix.MultiplyPoint(center); } }
		float worldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds {
			get { return new Bounds(worldCenter, Vector3.one * (2 * worldRadius)); }
		}

		internal override bool Overlaps(Collider other) {
			Vector3 c = worldCenter;
			SphereCollider sphere = other as SphereCollider;
			if (sphere != null) {
				float r = worldRadius + sphere.worldRadius;
				return (sphere.worldCenter - c).sqrMagnitude <= r * r;
			}
			// The box's closest point to the centre.
			Bounds b = other.bounds;
			Vector3 p = new Vector3(Mathf.Max(b.min.x, Mathf.Min(c.x, b.max.x)), Mathf.Max(b.min.y, Mathf.Min(c.y, b.max.y)),
				Mathf.Max(b.min.z, Mathf.Min(c.z, b.max.z)));
			return (p - c).sqrMagnitude <= worldRadius * worldRadius;
		}

		internal override float Cast(Ray ray) {
			Vector3 oc = ray.origin - worldCenter;
			float b = oc.x * ray.direction.x + oc.y * ray.direction.y + oc.z * ray.direction.z;
			float disc = b * b - (oc.sqrMagnitude - worldRadius * worldRadius);
			if (disc < 0) return -1;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0) t = -b + Mathf.Sqrt(disc);
			return t;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
	}

	public static class Physics {
		// The nearest collider on the given layers that the ray meets within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			float best = -1;
			foreach (Collider c in Host.LiveComponents<Collider>()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// A ray that starts inside a box hits it at distance 0 here, whereas Unity does
				// not report colliders the ray starts inside.
				float t = c.Cast(ray);
				if (t >= 0 && t <= maxDistance && (best < 0 || t < best)) best = t;
			}
			if (best < 0) return false;
			hitInfo.point = ray.origin + ray.direction * best;
			return true;
		}

		// Sends OnTriggerEnter and OnTriggerExit for the pairs whose overlap began or ended since
		// the last step. A pair with a destroyed collider ends without an exit.
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		internal static void Step() {
			List<Collider> all = Host.LiveComponents<Collider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					// Unity also requires a Rigidbody on one side of a pair before sending trigger
					// messages. No Rigidbody is checked here.
					if (a.gameObject == b.gameObject || !a.isTrigger && !b.isTrigger || !a.Overlaps(b)) continue;
					(Collider, Collider) pair = a._id < b._id ? (a, b) : (b, a);
					now.Add(pair);
					if (!s_touching.Contains(pair)) entered.Add(pair);
				}
			}
			HashSet<Collider> live = new HashSet<Collider>(all);
			foreach ((Collider a, Collider b) in s_touching) {
				if (!now.Contains((a, b)) && live.Contains(a) && live.Contains(b)) {
					Host.Send(a.gameObject, "OnTriggerExit", true, b);
					Host.Send(b.gameObject, "OnTriggerExit", true, a);
				}
			}
			s_touching = now;
			foreach ((Collider a, Collider b) in entered) {
				Host.Send(a.gameObject, "OnTriggerEnter", true, b);
				Host.Send(b.gameObject, "OnTriggerEnter", true, a);
			}
		}

		internal static void Clear() { s_touching.Clear(); }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		// The first live camera.
		public static Camera main {
			get {
				// Unity picks the enabled camera tagged MainCamera. This stub takes the first
				// enabled camera in any object.
				foreach (GameObject go in Host.LiveObjects()) {
					Camera c = go.GetComponent<Camera>();
					if (c && c.enabled) return c;
				}
				return null;
			}
		}

		// A perspective ray from the camera through a screen point (pixels, y up).
		public Ray ScreenPointToRay(Vector3 p) {
			float tan = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((2 * p.x / Screen.width - 1) * tan * aspect, (2 * p.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
