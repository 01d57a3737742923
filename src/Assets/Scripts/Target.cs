/*
 * Anything that can be shot: damage builds up against life, and once it reaches life Crush runs
 * only once. Crush spawns the explosion, the thrown garbage and the crate, credits points to the
 * controller of the ship that dealt the last hit, and destroys the object. Start and OnDisable
 * mark World's target list stale so that it is rebuilt.
 */
using UnityEngine;

public class Target : MonoBehaviour {

	public int group = 1;
	public bool peace;
	public float life = 100;
	public float damage;
	public int points = 100;

	public GameObject explosionSource;
	public Garbage[] garbageSources = new Garbage[0];
	public Crate crateSource;

	private bool crushed;
	private GameObject lastSender;

	public Vector3 position {
		get { return transform.position; }
		set { transform.position = value; }
	}

	protected virtual void Start () {
		World.sharedWorld.NeedUpdate();
	}

	void OnDisable () {
		if (World.sharedWorld) {
			World.sharedWorld.NeedUpdate();
		}
	}

	public float GetLifeProgress () {
		// With life 100 and damage 30 this gives 0.7; overkill clamps to 0.
		return Mathf.Clamp01(1 - damage / life);
	}

	public virtual Vector3 GetVelocity () {
		return Vector3.zero;
	}

	public virtual void Damage (float amount, GameObject sender) {
		damage += amount;
		lastSender = sender;
		if (damage >= life) {
			Crush();
		}
	}

	void BombHit (Bomb bomb) {
		Damage(bomb.power, bomb.sender);
	}

	public virtual void Crush () {
		if (crushed) {
			return;
		}
		crushed = true;
		Vector3 p = position;
		if (explosionSource) {
			Instantiate(explosionSource, p, Quaternion.identity);
		}
		foreach (Garbage g in garbageSources) {
			((Garbage)Instantiate(g, p, Quaternion.identity)).Throw(Random.onUnitSphere * 3 + Vector3.up * 8);
		}
		if (crateSource) {
			((Crate)Instantiate(crateSource, p, Quaternion.identity)).Throw(Vector3.up * 8);
		}
		Ship ship = lastSender ? lastSender.GetParentComponent<Ship>() : null;
		if (ship && ship.controller) {
			ship.controller.IncPoints(points);
		}
		Destroy(gameObject);
	}
}
