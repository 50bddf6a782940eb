// Stand-in for the Unity engine: vectors, rotations, matrices and the other maths types.
// Unity's conventions: left-handed, y up, forward +z, Euler angles in degrees (z, then x, then y).
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		internal N.Vector3 ToNumerics() { return new N.Vector3(x, y, z); }
		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion Euler(float x, float y, float z) {
			return From(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		// Turns +z to the direction with y up and no roll.
		public static Quaternion LookRotation(Vector3 forward) {
			Vector3 d = forward.normalized;
			if (d.sqrMagnitude == 0) return identity;
			return Euler(Mathf.Asin(-d.y) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			return From(N.Quaternion.Slerp(a.ToNumerics(), b.ToNumerics(), Mathf.Clamp01(t)));
		}

		public static Quaternion Inverse(Quaternion q) { return From(N.Quaternion.Inverse(q.ToNumerics())); }

		public Vector3 eulerAngles {
			get {
				N.Matrix4x4 m = N.Matrix4x4.CreateFromQuaternion(ToNumerics());
				// Row-vector matrix: M32 is the column-vector m12 (-sin x), and so on.
				float sx = -m.M32;
				float ex, ey;
				float ez = 0;
				if (Mathf.Abs(sx) > 0.9999f) {
					ex = sx > 0 ? 90 : -90;
					ey = Mathf.Atan2(-m.M13, m.M11) * Mathf.Rad2Deg;
				} else {
					ex = Mathf.Asin(sx) * Mathf.Rad2Deg;
					ey = Mathf.Atan2(m.M31, m.M33) * Mathf.Rad2Deg;
					ez = Mathf.Atan2(m.M12, m.M22) * Mathf.Rad2Deg;
				}
				return new Vector3(Mathf.Repeat(ex, 360), Mathf.Repeat(ey, 360), Mathf.Repeat(ez, 360));
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.ToNumerics() * b.ToNumerics()); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.ToNumerics(), q.ToNumerics())); }

		internal N.Quaternion ToNumerics() { return new N.Quaternion(x, y, z, w); }
		static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
	}

	// Unity's product a * b applies b first; System.Numerics keeps row vectors, so the order flips.
	public struct Matrix4x4 {
		N.Matrix4x4 _m;

		public static Matrix4x4 identity { get { return new Matrix4x4 { _m = N.Matrix4x4.Identity }; } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			return new Matrix4x4 {
				_m = N.Matrix4x4.CreateScale(s.ToNumerics()) * N.Matrix4x4.CreateFromQuaternion(q.ToNumerics())
					* N.Matrix4x4.CreateTranslation(pos.ToNumerics())
			};
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4 { _m = b._m * a._m }; }

		public Vector3 MultiplyPoint(Vector3 p) { return Vector3.From(N.Vector3.Transform(p.ToNumerics(), _m)); }

		public Matrix4x4 inverse {
			get {
				N.Matrix4x4 i;
				N.Matrix4x4.Invert(_m, out i);
				return new Matrix4x4 { _m = i };
			}
		}
	}

	public static class Mathf {
		public const float PI = (float)System.Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Pow(float f, float p) { return (float)System.Math.Pow(f, p); }
		public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Cos(float f) { return (float)System.Math.Cos(f); }
		public static float Asin(float f) { return (float)System.Math.Asin(f); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp01(float f) { return Max(0, Min(1, f)); }
		/// <summary>
		/// Unity also clamps this result to 0..length, while this stub returns the bare remainder.
		/// </summary>
		public static float Repeat(float t, float length) { return t - (float)System.Math.Floor(t / length) * length; }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return string.Format("({0:F0}, {1:F0}, {2:F0}x{3:F0})", x, y, width, height); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color green { get { return new Color(0, 1, 0, 1); } }
	}

	public struct Bounds {
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Random {
		/// <summary>
		/// The fixed seed of 1 gives the same sequence on every run, unlike Unity, which seeds
		/// itself at startup.
		/// </summary>
		static readonly System.Random s_random = new System.Random(1);

		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
		// The maximum is exclusive.
		public static int Range(int min, int max) { return max > min ? s_random.Next(min, max) : min; }
	}
}
