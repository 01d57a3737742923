// Stand-in for the Unity engine (UnityEngine): Matrix4x4, a 4x4 float matrix (column vectors).
using System.Runtime.CompilerServices;

namespace UnityEngine;

public struct Matrix4x4
{
	public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
	/// <summary>
	/// This indexer has no range check, unlike Unity, which throws IndexOutOfRangeException when
	/// the row or column is outside 0 to 3.
	/// </summary>
	public float this[int row, int col] { get => Unsafe.Add(ref m00, row * 4 + col); set => Unsafe.Add(ref m00, row * 4 + col) = value; }
	public static Matrix4x4 identity => new() { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
	public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
	{
		Matrix4x4 m = new();
		for (int r = 0; r < 4; r++)
			for (int c = 0; c < 4; c++)
				m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
		return m;
	}
	public Vector3 MultiplyPoint(Vector3 p) => MultiplyPoint3x4(p) / (m30 * p.x + m31 * p.y + m32 * p.z + m33);
	public Vector3 MultiplyPoint3x4(Vector3 p) => MultiplyVector(p) + new Vector3(m03, m13, m23);
	public Vector3 MultiplyVector(Vector3 v) => new(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
	{
		Vector3 x = q * Vector3.right * s.x, y = q * Vector3.up * s.y, z = q * Vector3.forward * s.z;
		return new() { m00 = x.x, m10 = x.y, m20 = x.z, m01 = y.x, m11 = y.y, m21 = y.z, m02 = z.x, m12 = z.y, m22 = z.z, m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1 };
	}
	public Matrix4x4 inverse
	{
		get
		{
			Matrix4x4 a = this, m = identity;
			for (int c = 0; c < 4; c++)
			{
				int p = c;
				for (int r = c + 1; r < 4; r++) if (Mathf.Abs(a[r, c]) > Mathf.Abs(a[p, c])) p = r;
				if (a[p, c] == 0) return new();
				for (int k = 0; k < 4; k++) { (a[c, k], a[p, k]) = (a[p, k], a[c, k]); (m[c, k], m[p, k]) = (m[p, k], m[c, k]); }
				float d = a[c, c];
				for (int k = 0; k < 4; k++) { a[c, k] /= d; m[c, k] /= d; }
				for (int r = 0; r < 4; r++)
				{
					float f = a[r, c];
					if (r != c) for (int k = 0; k < 4; k++) { a[r, k] -= f * a[c, k]; m[r, k] -= f * m[c, k]; }
				}
			}
			return m;
		}
	}
}
