// Stand-in for the Unity engine (UnityEngine): Vector2, a 2D vector.
using System;

namespace UnityEngine;

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
	public override bool Equals(object o) => o is Vector2 v && (x, y).Equals((v.x, v.y));
	public override int GetHashCode() => (x, y).GetHashCode();
	public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1})");
}
