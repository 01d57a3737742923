// Stand-in for the Unity engine (UnityEngine): Rect, a screen rectangle (x, y is the top left corner).
using System;

namespace UnityEngine;

public struct Rect
{
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public float xMax { get => x + width; set => width = value - x; }
	public float yMax { get => y + height; set => height = value - y; }
	public bool Contains(Vector2 p) => p.x >= x && p.x < xMax && p.y >= y && p.y < yMax;
	public override string ToString() => FormattableString.Invariant($"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})");
}
