/*
 * A ship that sails, fights and carries upgrade levels, built on Target. Update moves it forward
 * at GetSpeed while moving is set, counts reload down and drives the trail. Fire, FireKnippel and
 * FireCarcass share ready() and shoot(), FireBomb checks only reload, and all but Fire spend one
 * matching item from a Hold. Upgrade levels scale speed, cannon damage and incoming damage, and
 * when a controller is set, hits, shots, crushes and port entries are reported to it.
 */
using UnityEngine;

[RequireComponent(typeof(Radar))]
public class Ship : Target {

	public string title = "Ship";
	public float speed = 5;
	public int cargoCapacity = 20;
	public int cannonCount = 2;
	public float cannonDamage = 10;
	public int requiredLevel;
	public int price = 1000;
	public bool availableInFullGame;

	public int levelCannon;
	public int levelArmor;
	public int levelSail;

	public float turnSpeed;
	public float reloadTime = 2;
	public float ballSpeed = 20;

	public Kernel kernelSource;
	public Missile knippelSource;
	public Carcass carcassSource;
	public Bomb bombSource;

	public Controller controller;

	private bool moving;
	private bool visible;
	private float reload;
	private Target aim;
	private Trail trail;

	public Radar radar {
		get { return GetComponent<Radar>(); }
	}

	protected override void Start () {
		base.Start();
		trail = GetComponent<Trail>();
		RenderedListener.Add(this, this, null);
		// A ship without a controller starts sailing at once; a controlled ship waits for
		// Moving().
		if (!controller) {
			Moving();
		}
	}

	public void Moving () {
		moving = true;
	}

	void Update () {
		float dt = Time.deltaTime;
		if (moving) {
			transform.Rotate(0, turnSpeed * dt, 0);
			transform.Translate(Vector3.forward * GetSpeed() * dt);
		}
		reload -= dt;
		if (trail) {
			trail.UpdateTrail(dt, visible);
		}
	}

	void OnBecameVisible () {
		visible = true;
	}

	void OnBecameInvisible () {
		visible = false;
	}

	public float GetSpeed () {
		// Each sail level adds 10%: speed 6 at levelSail 2 gives 7.2.
		return speed * (1 + 0.1f * levelSail);
	}

	public override Vector3 GetVelocity () {
		return moving ? transform.forward * GetSpeed() : Vector3.zero;
	}

	public float GetBallRange () {
		return Ballistics.GetDistance(Cannon.CANNON_ANGLE, ballSpeed);
	}

	bool ready () {
		// CheckTarget runs first on every call, so aim is refreshed even when reload has not run
		// out.
		radar.CheckTarget(ref aim);
		return reload <= 0 && aim && (aim.position - position).magnitude < GetBallRange();
	}

	void shoot (Missile source, bool all) {
		reload = reloadTime;
		// Every cannon fires when all is true, otherwise only the first one found; each cannon
		// level adds 25% damage, so 10 at levelCannon 2 deals 15.
		foreach (Cannon cannon in GetComponentsInChildren<Cannon>()) {
			cannon.Fire(aim.position, cannonDamage * (1 + 0.25f * levelCannon), ballSpeed, gameObject, source);
			if (!all) {
				break;
			}
		}
		if (controller) {
			controller.ShipFired(aim.position);
		}
	}

	public void Fire () {
		if (ready()) {
			shoot(kernelSource, true);
		}
	}

	public void FireKnippel (Hold hold) {
		// The item is taken only if ready() passed, so a refused shot spends nothing.
		if (ready() && hold.Dec(Good.Knippel)) {
			shoot(knippelSource, false);
		}
	}

	public void FireCarcass (Hold hold) {
		if (ready() && hold.Dec(Good.Carcass)) {
			shoot(carcassSource, false);
		}
	}

	public void FireBomb (Hold hold) {
		if (reload <= 0 && hold.Dec(Good.Bomb)) {
			reload = reloadTime;
			Bomb bomb = (Bomb)Instantiate(bombSource, position - transform.forward * 3 + Vector3.up, Quaternion.identity);
			bomb.sender = gameObject;
			bomb.group = group;
			bomb.Throw(Vector3.up * 2 - transform.forward);
		}
	}

	public override void Damage (float amount, GameObject sender) {
		// Each armor level takes off 15%, and a controlled ship also takes 50% more per difficulty
		// step: 10 damage at levelArmor 2 and difficult 1 becomes 10 × 0.7 × 1.5 = 10.5.
		amount *= 1 - 0.15f * levelArmor;
		if (controller) {
			amount *= 1 + 0.5f * controller.difficult;
			controller.ShipHited();
		}
		base.Damage(amount, sender);
	}

	public override void Crush () {
		if (controller) {
			controller.TargetCrushed(this);
		}
		base.Crush();
	}

	public void Repair (float amount) {
		damage = Mathf.Max(0, damage - amount);
	}

	void OnCrateFinded (Crate crate) {
		crate.Harvest(transform);
	}

	void OnTriggerEnter (Collider other) {
		Port port = other.GetParentComponent<Port>();
		// Reported only while moving, and moving is cleared here, so a docked ship stays put and
		// reports nothing more until Moving() is called.
		if (port && moving) {
			moving = false;
			if (controller) {
				controller.ShipPortEnter(port);
			}
		}
	}

	public void OnEncode (Coder coder) {
		coder.Encode("damage", damage);
		coder.Encode("levelCannon", levelCannon);
		coder.Encode("levelArmor", levelArmor);
		coder.Encode("levelSail", levelSail);
	}

	public void OnDecode (Coder coder) {
		damage = coder.DecodeFloat("damage");
		levelCannon = coder.DecodeInt("levelCannon");
		levelArmor = coder.DecodeInt("levelArmor");
		levelSail = coder.DecodeInt("levelSail");
	}
}
