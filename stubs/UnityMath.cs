// Stand-in for Unity's math value types (Vector2/3, Quaternion as plain euler angles, Color, Rect, Bounds, Mathf, Random).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0, 0);
		public static Vector2 one => new Vector2 (1, 1);
		public float magnitude => Mathf.Sqrt (x * x + y * y);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public override string ToString () => string.Format ("({0:F1}, {1:F1})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public float magnitude => Mathf.Sqrt (x * x + y * y + z * z);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }
		public static Vector3 MoveTowards (Vector3 a, Vector3 b, float d)
		{
			Vector3 v = b - a; float m = v.magnitude;
			return m <= d || m == 0 ? b : a + v / m * d;
		}
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals (object o) => o is Vector3 v && v == this;
		public override int GetHashCode () => x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode ();
		public override string ToString () => string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	/// <summary>Holds euler angles only: rotation is never applied to positions here.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion ();
		public static Quaternion Euler (float x, float y, float z) => new Quaternion { eulerAngles = new Vector3 (x, y, z) };
		public static Quaternion Euler (Vector3 e) => new Quaternion { eulerAngles = e };
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this (r, g, b, 1) { }
		public static Color white => new Color (1, 1, 1, 1);
		public static Color operator / (Color c, float d) => new Color (c.r / d, c.g / d, c.b / d, c.a / d);
		public static Color operator * (Color c, float d) => new Color (c.r * d, c.g * d, c.b * d, c.a * d);
		public static Color operator + (Color c, Color d) => new Color (c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a);
		public static Color operator - (Color c, Color d) => new Color (c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a);
		public static Color Lerp (Color a, Color b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }
		public override string ToString () => string.Format ("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}

	public static class Mathf
	{
		public static float Abs (float f) => Math.Abs (f);
		public static int Abs (int f) => Math.Abs (f);
		public static float Clamp (float v, float a, float b) => v < a ? a : v > b ? b : v;
		public static int Clamp (int v, int a, int b) => v < a ? a : v > b ? b : v;
		public static float Clamp01 (float v) => Clamp (v, 0, 1);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
		public static float Min (float a, float b) => a < b ? a : b;
		public static float Max (float a, float b) => a > b ? a : b;
		public static int Min (int a, int b) => a < b ? a : b;
		public static int Max (int a, int b) => a > b ? a : b;
		public static float Round (float f) => (float)Math.Round (f, MidpointRounding.ToEven);
		public static int RoundToInt (float f) => (int)Math.Round (f, MidpointRounding.ToEven);
		public static float Sqrt (float f) => (float)Math.Sqrt (f);
		public static float Pow (float f, float p) => (float)Math.Pow (f, p);
		public static float Sign (float f) => f >= 0 ? 1 : -1;
		public static float MoveTowards (float a, float b, float d) => Abs (b - a) <= d ? b : a + Sign (b - a) * d;
		public static float Repeat (float t, float len) => t - (float)Math.Floor (t / len) * len;
	}

	public static class Random
	{
		/// <summary>
		/// The sequence starts from a fixed seed here, so every run repeats it, unlike Unity, which
		/// seeds randomly at startup.
		/// </summary>
		static System.Random rng = new System.Random (0);
		public static int seed { set { rng = new System.Random (value); } }
		public static int Range (int min, int max) => max <= min ? min : rng.Next (min, max);
		/// <summary>
		/// This result never reaches max, unlike Unity's float Range, which can return max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)rng.NextDouble () * (max - min);
	}
}
