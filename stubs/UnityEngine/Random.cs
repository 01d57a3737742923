// Stand-in for the Unity engine (UnityEngine): Random, seeded so that runs repeat (initial seed 0).
using static UnityEngine.Mathf;

namespace UnityEngine;

public static class Random
{
	static int _seed;
	static System.Random rnd = new(0);
	public static int seed { get => _seed; set { _seed = value; rnd = new System.Random(value); } }
	public static float value => (float)rnd.NextDouble();
	public static float Range(float min, float max) => min + (max - min) * value;
	public static int Range(int min, int max) => max > min ? rnd.Next(min, max) : min;
	public static Vector3 onUnitSphere
	{
		get
		{
			float z = Range(-1f, 1f), t = Range(0, 2 * PI), r = Sqrt(1 - z * z);
			return new(r * Cos(t), r * Sin(t), z);
		}
	}
}
