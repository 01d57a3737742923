// Stand-in for the Unity engine (UnityEngine): Rect, a screen rectangle (x, y is the top left corner).
using System;

namespace UnityEngine;

public struct Rect
{
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public float xMin { get => x; set { width += x - value; x = value; } }
	public float yMin { get => y; set { height += y - value; y = value; } }
	public float xMax { get => x + width; set => width = value - x; }
	public float yMax { get => y + height; set => height = value - y; }
	public Vector2 center => new(x + width / 2, y + height / 2);
	public bool Contains(Vector2 p) => p.x >= x && p.x < xMax && p.y >= y && p.y < yMax;
	public bool Contains(Vector3 p) => Contains((Vector2)p);
	public override string ToString() => FormattableString.Invariant($"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})");
}
