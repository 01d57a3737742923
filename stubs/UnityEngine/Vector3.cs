// Stand-in for the Unity engine (UnityEngine): Vector3, a 3D vector (left-handed, y up, z forward).
using System;

namespace UnityEngine;

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new(0, 0, 0);
	public static Vector3 one => new(1, 1, 1);
	public static Vector3 forward => new(0, 0, 1);
	public static Vector3 up => new(0, 1, 0);
	public static Vector3 right => new(1, 0, 0);
	public float sqrMagnitude => x * x + y * y + z * z;
	public float magnitude => Mathf.Sqrt(sqrMagnitude);
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
	public void Normalize() => this = normalized;
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
	public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public override bool Equals(object o) => o is Vector3 v && (x, y, z).Equals((v.x, v.y, v.z));
	public override int GetHashCode() => (x, y, z).GetHashCode();
	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
	public static float Angle(Vector3 a, Vector3 b) { float d = Mathf.Sqrt(a.sqrMagnitude * b.sqrMagnitude); return d < 1e-15f ? 0 : Mathf.Acos(Mathf.Clamp(Dot(a, b) / d, -1, 1)) * Mathf.Rad2Deg; }
	/// <summary>
	/// Unity's SmoothDamp also takes an optional maxSpeed, which caps the change at maxSpeed times
	/// smoothTime, and an optional time step; this stub has neither, so it never caps the speed and
	/// always steps by Time.deltaTime.
	/// </summary>
	public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
	{
		float dt = Time.deltaTime, omega = 2 / Mathf.Max(0.0001f, smoothTime), x = omega * dt, exp = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
		Vector3 change = current - target, temp = (velocity + omega * change) * dt;
		velocity = (velocity - omega * temp) * exp;
		Vector3 output = target + (change + temp) * exp;
		if (Dot(target - current, output - target) > 0) { output = target; velocity = zero; }
		return output;
	}
	public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
}
