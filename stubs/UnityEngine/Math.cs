// Stand-in of the Unity engine: vectors, quaternions, rectangles, colours, rays, Mathf and Random.
using System;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero { get { return new Vector2(0, 0); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
	public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	public static Vector2 operator *(float d, Vector2 a) { return a * d; }
	public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
	public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
	public void Normalize() { this = normalized; }
	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	/// <summary>Turns a toward b by the fraction t of the angle between them, with the length lerped.</summary>
	public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
		t = Mathf.Clamp01(t);
		float la = a.magnitude, lb = b.magnitude;
		if (la < 1e-6f || lb < 1e-6f) return Lerp(a, b, t);
		Vector3 na = a / la, nb = b / lb;
		float angle = (float)Math.Acos(Mathf.Clamp(Dot(na, nb), -1f, 1f));
		Vector3 dir;
		if (angle < 1e-5f) dir = na;
		else {
			Vector3 axis = Cross(na, nb);
			if (axis.magnitude < 1e-6f) axis = Math.Abs(na.x) < 0.9f ? Cross(na, right) : Cross(na, up);
			dir = Quaternion.AngleAxis(angle * t * Mathf.Rad2Deg, axis) * na;
		}
		return dir * (la + (lb - la) * t);
	}
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
	public override string ToString() { return "(" + Text(x) + ", " + Text(y) + ", " + Text(z) + ")"; }
	internal static string Text(float f) { return (Math.Round(f, 2) + 0.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		Vector3 n = axis.normalized;
		float h = angle * Mathf.Deg2Rad / 2f, s = (float)Math.Sin(h);
		return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
	}

	/// <summary>Roll about z, then pitch about x, then yaw about y, as Unity composes them.</summary>
	public static Quaternion Euler(float x, float y, float z) {
		return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	}
	public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

	public Vector3 eulerAngles {
		get {
			Vector3 r0 = this * Vector3.right, r1 = this * Vector3.up, r2 = this * Vector3.forward;
			// r0, r1, r2 are the matrix columns; m[row, col].
			float m12 = r2.y, m02 = r2.x, m22 = r2.z, m10 = r0.y, m11 = r1.y, m00 = r0.x, m20 = r0.z;
			float ex = (float)Math.Asin(Mathf.Clamp(-m12, -1f, 1f)), ey, ez;
			if (Math.Abs(m12) < 0.99999f) {
				ey = (float)Math.Atan2(m02, m22);
				ez = (float)Math.Atan2(m10, m11);
			} else {
				ey = (float)Math.Atan2(-m20, m00);
				ez = 0;
			}
			return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
		}
	}

	static float Wrap(float a) { a %= 360f; if (a < 0) a += 360f; if (a >= 359.9999f) a = 0; return a; }

	public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
		Vector3 f = forward.normalized;
		if (f.magnitude < 1e-6f) return identity;
		Vector3 r = Vector3.Cross(up, f);
		if (r.magnitude < 1e-6f) r = Vector3.Cross(Vector3.forward, f);
		r = r.normalized;
		Vector3 u = Vector3.Cross(f, r);
		float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
		float tr = m00 + m11 + m22;
		Quaternion q;
		if (tr > 0) {
			float s = (float)Math.Sqrt(tr + 1f) * 2f;
			q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
		} else if (m00 > m11 && m00 > m22) {
			float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
			q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
		} else if (m11 > m22) {
			float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
			q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
		} else {
			float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
			q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
		}
		return q.Normalized();
	}
	public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
	public void SetLookRotation(Vector3 view) { this = LookRotation(view); }

	public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

	Quaternion Normalized() {
		float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
		return m < 1e-6f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
	}

	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t);
		float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		float s = dot < 0 ? -1f : 1f;
		return new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t).Normalized();
	}

	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Vector3 u = new Vector3(q.x, q.y, q.z);
		Vector3 t = 2f * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	/// <summary>A negative width or height spans back from x or y, as a mirrored texture's rect does.</summary>
	public bool Contains(Vector2 p) {
		// Unity's one-argument Rect.Contains finds no point in a rect with a negative width or
		// height. Only its overload with allowInverse set to true spans back the way this one
		// does.
		float x0 = Math.Min(x, x + width), x1 = Math.Max(x, x + width);
		float y0 = Math.Min(y, y + height), y1 = Math.Max(y, y + height);
		return p.x >= x0 && p.x < x1 && p.y >= y0 && p.y < y1;
	}
	/// <summary>
	/// Prints rounded whole numbers with no labels, unlike Unity's Rect.ToString, which names each
	/// field and gives two decimals, as in (x:0.00, y:0.00, width:0.00, height:0.00).
	/// </summary>
	public override string ToString() { return "(" + Whole(x) + ", " + Whole(y) + ", " + Whole(width) + ", " + Whole(height) + ")"; }
	static string Whole(float f) { return (Math.Round(f) + 0.0).ToString("0", System.Globalization.CultureInfo.InvariantCulture); }
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white { get { return new Color(1, 1, 1, 1); } }
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public static class Mathf {
	public const float Deg2Rad = (float)(Math.PI / 180.0);
	public const float Rad2Deg = (float)(180.0 / Math.PI);
	public static float Abs(float f) { return Math.Abs(f); }
	public static float Min(float a, float b) { return Math.Min(a, b); }
	public static float Max(float a, float b) { return Math.Max(a, b); }
	public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
	public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
	public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
	public static int FloorToInt(float f) { return (int)Math.Floor(f); }
}

public static class Random {
	static System.Random generator = new System.Random();
	/// <summary>
	/// Write-only in this stub, whereas Unity's Random.seed can also be read.
	/// </summary>
	public static int seed { set { generator = new System.Random(value); } }
	/// <summary>
	/// Gives a value in [0, 1) from System.Random.NextDouble, whereas Unity's Random.value can also
	/// return 1.
	/// </summary>
	public static float value { get { return (float)generator.NextDouble(); } }
	public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
}
}
