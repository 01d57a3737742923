// Stand-in for the Unity engine (UnityEngine): Mathf, float math helpers.
using System;
using System.Linq;

namespace UnityEngine;

public static class Mathf
{
	public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI, Infinity = float.PositiveInfinity;
	public static float Sin(float f) => (float)Math.Sin(f);
	public static float Cos(float f) => (float)Math.Cos(f);
	public static float Tan(float f) => (float)Math.Tan(f);
	public static float Acos(float f) => (float)Math.Acos(f);
	public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
	public static float Sqrt(float f) => (float)Math.Sqrt(f);
	public static float Abs(float f) => Math.Abs(f);
	public static float Min(float a, float b) => a < b ? a : b;
	public static int Min(int a, int b) => a < b ? a : b;
	public static float Max(float a, float b) => a > b ? a : b;
	public static int Max(int a, int b) => a > b ? a : b;
	public static float Max(params float[] v) => v.Length == 0 ? 0 : v.Max();
	public static float Pow(float f, float p) => (float)Math.Pow(f, p);
	public static float Floor(float f) => (float)Math.Floor(f);
	public static int RoundToInt(float f) => (int)Math.Round(f);
	public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
	public static float Clamp01(float v) => Clamp(v, 0, 1);
	public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0, length);
	public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) => SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
	public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
	{
		smoothTime = Max(0.0001f, smoothTime);
		float omega = 2 / smoothTime, x = omega * deltaTime, exp = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
		float change = Clamp(current - target, -maxSpeed * smoothTime, maxSpeed * smoothTime), temp = (currentVelocity + omega * change) * deltaTime;
		currentVelocity = (currentVelocity - omega * temp) * exp;
		float output = current - change + (change + temp) * exp;
		if (target - current > 0 == output > target) { output = target; currentVelocity = 0; }
		return output;
	}
}
