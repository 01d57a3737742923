// Stand-in for the Unity engine (UnityEngine): Quaternion, rotations (degrees; Euler order Z, X, Y).
using System;
using static UnityEngine.Mathf;

namespace UnityEngine;

public struct Quaternion
{
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new(0, 0, 0, 1);
	public static Quaternion operator *(Quaternion a, Quaternion b) => new(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
		a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		Vector3 u = new(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
	public override bool Equals(object o) => o is Quaternion q && (x, y, z, w).Equals((q.x, q.y, q.z, q.w));
	public override int GetHashCode() => (x, y, z, w).GetHashCode();
	public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
	public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
	public static Quaternion AngleAxis(float angle, Vector3 axis)
	{
		float h = angle * Deg2Rad / 2;
		Vector3 n = axis.normalized, a = n * Sin(h);
		return n == Vector3.zero ? identity : new(a.x, a.y, a.z, Cos(h));
	}
	public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
	public Vector3 eulerAngles
	{
		get
		{
			float s = 2 * (w * x - y * z), m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), c = Sqrt(m10 * m10 + m11 * m11), ax = Atan2(s, c);
			if (c < 5e-4f) return Deg(ax, Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z)), 0);
			return Deg(ax, Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)), Atan2(m10, m11));
		}
		set => this = Euler(value);
	}
	static Vector3 Deg(float x, float y, float z) => new(Deg(x), Deg(y), Deg(z));
	static float Deg(float r) { float d = Repeat(r * Rad2Deg, 360); return d >= 360 ? 0 : d; }
	public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
	public static Quaternion LookRotation(Vector3 forward, Vector3 up)
	{
		if (forward == Vector3.zero) return identity;
		Vector3 f = forward.normalized, r = Vector3.Cross(up, f);
		Quaternion q = Euler(-Atan2(f.y, Sqrt(f.x * f.x + f.z * f.z)) * Rad2Deg, Atan2(f.x, f.z) * Rad2Deg, 0);
		return r == Vector3.zero ? q : q * AngleAxis(Atan2(Vector3.Dot(r, q * Vector3.up), Vector3.Dot(r, q * Vector3.right)) * Rad2Deg, Vector3.forward);
	}
	public static Quaternion FromToRotation(Vector3 from, Vector3 to)
	{
		Vector3 axis = Vector3.Cross(from, to);
		if (axis == Vector3.zero) axis = Vector3.Cross(from, Abs(from.x) < 0.9f * from.magnitude ? Vector3.right : Vector3.up);
		return AngleAxis(Vector3.Angle(from, to), axis);
	}
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
	{
		t = Clamp01(t);
		float s = Dot(a, b) < 0 ? -1 : 1, x = a.x + (s * b.x - a.x) * t, y = a.y + (s * b.y - a.y) * t, z = a.z + (s * b.z - a.z) * t, w = a.w + (s * b.w - a.w) * t, m = Sqrt(x * x + y * y + z * z + w * w);
		return new(x / m, y / m, z / m, w / m);
	}
	public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1}, {w:F1})");
}
