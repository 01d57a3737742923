/*
 * Ballistic shot: gravity bends velocity each frame, and below the water line it splashes through
 * Water.Hit and is removed. On entering a solid collider it damages the Target found above it
 * through the overridable Apply, or else sends MissileHit upwards; a hit on the sender's own
 * object is ignored.
 */
using UnityEngine;

public class Missile : MonoBehaviour {

	public Vector3 velocity;
	public float power = 10;
	public GameObject sender;

	public Vector3 position {
		get { return transform.position; }
		set { transform.position = value; }
	}

	protected virtual void Start () {
		if (!GetComponent<Collider>()) {
			// Without a collider no OnTriggerEnter could fire, so a trigger sphere is added.
			gameObject.AddComponent<SphereCollider>().isTrigger = true;
		}
	}

	void Update () {
		velocity += Physics.gravity * Time.deltaTime;
		position += velocity * Time.deltaTime;
		if (position.y < 0) {
			World.sharedWorld.water.Hit(position);
			Destroy(gameObject);
		}
	}

	public virtual void Apply (Target target) {
		target.Damage(power, sender);
	}

	void OnTriggerEnter (Collider other) {
		if (other.isTrigger) {
			return;
		}
		Target target = other.GetParentComponent<Target>();
		if (!target) {
			other.SendMessageUpwards("MissileHit", this, SendMessageOptions.DontRequireReceiver);
		} else if (target.gameObject == sender) {
			return;
		} else {
			Apply(target);
		}
		Destroy(gameObject);
	}
}
