/*
 * Projectile formulas using the magnitude of Physics.gravity: range from angle and speed, its
 * inverse, a launch velocity toward a point, and an intercept point for a moving target.
 */
using UnityEngine;

public static class Ballistics {

	/// <summary>
	/// Flat-ground range v²·sin(2θ)/g; 45° at speed 10 with g 9.81 gives about 10.2.
	/// </summary>
	public static float GetDistance(float angleDeg, float speed) {
		float sin = Mathf.Sin( 2*angleDeg*Mathf.Deg2Rad );
		return speed*speed*sin/Physics.gravity.magnitude;
	}

	public static float GetSpeed(float distance, float angleDeg) {
		float sin = Mathf.Sin( 2*angleDeg*Mathf.Deg2Rad );
		return Mathf.Sqrt( distance * Physics.gravity.magnitude / sin );
	}

	/// <summary>
	/// Horizontal speed is fixed, so flight time is horizontal distance over speed. The vertical
	/// term solves source.y + vy·t − g·t²/2 = target.y and is then scaled by 0.8.
	/// </summary>
	public static Vector3 GetVelocity(Vector3 source, Vector3 target, float speed) {
		Vector3 xz = target - source; xz.y = 0;
		
		float time = xz.magnitude / speed;
		float newY = (Physics.gravity.magnitude * time) / 2 - (source.y - target.y) / time;
		
		Vector3 v = xz.normalized * speed;
		v.y = newY * 0.8f;
		return v;
	}

	/// <summary>
	/// Solves |a + vel·t| = speed·t in XZ only. When the target is slower than speed, A is negative
	/// and D exceeds |B|, so t1 is the positive root.
	/// </summary>
	public static Vector3 GetCollision(Vector3 tar, Vector3 vel, Vector3 source, float speed) {
		var a = tar - source;
		
		var A = -speed * speed + vel.x * vel.x + vel.z * vel.z;
		var B = 2 * a.x * vel.x + 2 * a.z * vel.z;
		var C = a.x * a.x + a.z * a.z;
		var D = Mathf.Sqrt(B * B - 4 * A * C);
		
		var t1 = (-B - D) / (2 * A);
		return tar + vel * t1;
	}

}
