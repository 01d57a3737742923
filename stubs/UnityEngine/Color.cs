// Stand-in for the Unity engine (UnityEngine): Color, RGBA in 0..1.
using System;

namespace UnityEngine;

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1) { }
	public static Color white => new(1, 1, 1);
	public static Color black => new(0, 0, 0);
	public static Color clear => new(0, 0, 0, 0);
	public static Color red => new(1, 0, 0);
	public static Color green => new(0, 1, 0);
	public static Color blue => new(0, 0, 1);
	public static Color yellow => new(1, 0.92f, 0.016f);
	public static Color gray => new(0.5f, 0.5f, 0.5f);
	public static Color grey => gray;
	public static Color Lerp(Color a, Color b, float t) { t = Mathf.Clamp01(t); return new(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
	public static Color operator +(Color a, Color b) => new(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
	public static Color operator *(Color a, Color b) => new(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
	public static Color operator *(Color a, float f) => new(a.r * f, a.g * f, a.b * f, a.a * f);
	public static Color operator *(float f, Color a) => a * f;
	public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
}
