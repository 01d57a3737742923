/*
 * Extension methods for laying out GUI rectangles by shrinking, anchored resizing and scaling, and
 * for rescaling a 2D vector so it fits within per-axis limits.
 */
using UnityEngine;

public static class GUIHelper
{
	public static Rect Inset(this Rect rect, float padding)
	{
		// Padding is taken from every side. For example, (0, 0, 100, 50) inset by 10 gives (10,
		// 10, 80, 30).
		return new Rect(rect.x + padding, rect.y + padding, rect.width - padding * 2, rect.height - padding * 2);
	}
	
	public static Rect Inset(this Rect rect, float left, float top, float right, float bottom)
	{
		return new Rect(rect.x + left, rect.y + top, rect.width - left - right, rect.height - top - bottom);
	}
	
	public static Rect Resize(this Rect rect, float anchorX, float anchorY, float width, float height)
	{
		// The anchor point stays fixed while the size changes. For example, (0, 0, 100, 100) with
		// anchor (0.5, 0.5) resized to 40×20 keeps its centre at (50, 50) and gives (30, 40, 40,
		// 20).
		float ax = rect.x + rect.width * anchorX;
		float ay = rect.y + rect.height * anchorY;
		
		return new Rect(ax - width * anchorX, ay - height * anchorY, width, height);
	}
	
	public static Rect Scale(this Rect rect, float anchorX, float anchorY, float scaleX, float scaleY)
	{
		return rect.Resize(anchorX, anchorY, rect.width * scaleX, rect.height * scaleY);
	}

	public static Rect Scale(this Rect rect, float scale)
	{
		// This calls the two-float overload, which scales the position as well, about the origin,
		// not about an anchor.
		return rect.Scale(scale, scale);
	}
	
	public static Rect Scale(this Rect rect, float scaleX, float scaleY)
	{
		return new Rect(rect.x * scaleX, rect.y * scaleY, rect.width * scaleX, rect.height * scaleY);
	}
	
	public static Vector2 Truncate(this Vector2 v, float maxX, float maxY)
	{
		float kx = Mathf.Abs(v.x / maxX);
		float ky = Mathf.Abs(v.y / maxY);
		
		// Dividing by the larger ratio puts the dominant axis exactly on its limit. For example,
		// (20, 5) with limits (10, 10) gives ratios 2 and 0.5, so the result is (10, 2.5). Smaller
		// vectors are scaled up in the same way.
		if (Mathf.Abs(kx) > Mathf.Abs(ky))
		{
			return v / kx;
		}
		else
		{
			return v / ky;	
		}
	}
}
