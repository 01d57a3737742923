/*
 * Fires a copy of a Missile prefab from this transform with a velocity from
 * Ballistics.GetVelocity. The cannon turns to face that velocity, and fire and smoke particles
 * play.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {

	public const float CANNON_ANGLE = 25 ;

	public ParticleEmitter fireEmiter;
	public ParticleEmitter smokeEmiter;
	
	private Transform myTransform;

	// Use this for initialization
	void Start () {
		useGUILayout = false;
		myTransform = transform;
		// Smoke comes only from the bursts in Fire.
		smokeEmiter.emit = false;
	}

	public void Fire (Vector3 point, float damage, float speed, GameObject sender, Missile source) {
		// Fire can run before Start has cached the transform.
		if (!myTransform) {
			myTransform = transform;
		}
		Vector3 v = Ballistics.GetVelocity(myTransform.position, point, speed);
		myTransform.rotation = Quaternion.LookRotation(v);
		Missile missile = (Missile)Instantiate(source, myTransform.position, Quaternion.identity);
		missile.velocity = v;
		missile.power = damage;
		missile.sender = sender;
		// Moves the missile forward by 0.1–0.3 s of its own travel, so it starts ahead of the
		// muzzle.
		missile.position = missile.position + missile.velocity * Random.Range(0.1f, 0.3f);

		fireEmiter.Emit();
		smokeEmiter.Emit();
	}
}
