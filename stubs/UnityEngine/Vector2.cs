// Stand-in for the Unity engine (UnityEngine): Vector2, a 2D vector.
using System;

namespace UnityEngine;

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero => new(0, 0);
	public static Vector2 one => new(1, 1);
	public float sqrMagnitude => x * x + y * y;
	public float magnitude => Mathf.Sqrt(sqrMagnitude);
	public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
	public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
	public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
	public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
	public static Vector2 operator *(float d, Vector2 a) => a * d;
	public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
	public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
	public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
	public override bool Equals(object o) => o is Vector2 v && (x, y).Equals((v.x, v.y));
	public override int GetHashCode() => (x, y).GetHashCode();
	public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
	public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
	public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1})");
}
