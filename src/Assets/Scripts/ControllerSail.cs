/*
 * Drives the ship while at sea: it reads turning, firing and view input each frame and places the
 * camera. While opponents are on radar, the camera holds a combat view at a distance set by the
 * farthest nearby opponent. After they leave, timeAccum runs down and World.timeScale steps up
 * from 1 to 4. The UpArrow overview view and the no-combat view both put the camera behind the
 * ship, looking ahead. Escape, or Tab after the first 20 updates, switches to the Map state.
 */
using UnityEngine;

public class ControllerSail : GuiControllerState {

    public SailGui sailGui;

	private Vector3 forward = Vector3.zero;

	private float warCameraDistance = 20;
	
	private Transform shipTransform;
	
	public int turn;
	
	private float timeAccum;

    private int frames;

	protected override void Start ()
	{
		base.Start();

		// At sea no port is set, and ControllerQuest's exit relies on this to return to Sail.
		controller.port = null;

		forward = new Vector3(0, 3, -2);
		
		shipTransform = ship.transform;

		// Group 2 is the group that Cursor draws with the allies material.
		ship.group = 2;

		ship.Moving();

		sailGui.ship = ship;

		this.gui = null;
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		Time.timeScale = 1;
		
		if(oper) {
			oper.smoothTime = 1;
		}
	}

	private void ShipHited() {
		oper.bounce = UnityEngine.Random.onUnitSphere;
	}

	private void ShipFired(Vector3 point) {
		Vector3 direction = ship.transform.position - point;
		oper.bounce =  direction.normalized * 2;
	}

	protected override void Update ()
	{
		base.Update ();

		if(ship) {
			input();
			calculateCameraPos();
		}
		
		frames++;
	}

	private void input() {

		if(Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android) {

			if(Game.UseWheel) {
				ship.turnSpeed = sailGui.turn;

			} else {

				Vector3 a = Input.acceleration;
				
				// Device tilt becomes a turn speed scaled by 15. In LandscapeRight the sign flips,
				// so the same physical tilt turns the same way.
				float speed = Mathx.Berrier(-a.y, 0.05f) * 15;
				
				if(Screen.orientation == ScreenOrientation.LandscapeRight) {
					speed = -speed;
				}

				ship.turnSpeed = speed;
			}

		} else {

			// Keys set turn on press and zero it on release, so releasing either arrow stops
			// turning even while the other is still held.
			if(Input.GetKeyDown(KeyCode.RightArrow)) {
				turn = 1;
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow)) {
				turn = -1;
			}
			if(Input.GetKeyUp(KeyCode.RightArrow)) {
				turn = 0;
			}
			if(Input.GetKeyUp(KeyCode.LeftArrow)) {
				turn = 0;
			}

			ship.turnSpeed = 15 * turn;

			// At most one weapon fires per frame, checked in the order Space, 1, 2, 3.
			if(Input.GetKey(KeyCode.Space)) {
				ship.Fire();
			} else if(Input.GetKey(KeyCode.Alpha1)) {
				ship.FireKnippel(controller.hold);
			} else if(Input.GetKey(KeyCode.Alpha2)) {
				ship.FireCarcass(controller.hold);
			} else if(Input.GetKey(KeyCode.Alpha3)) {
				ship.FireBomb(controller.hold);
			}

			
			sailGui.overviewDown = false;
			if(Input.GetKey(KeyCode.UpArrow)) {
				sailGui.overviewDown = true;
			}
			
			// Tab is ignored until this component has counted more than 20 Update calls.
			if(frames > 20 && Input.GetKey(KeyCode.Tab)) {
				PlayTap();
				
				controller.SetState("Map");
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PlayTap();
			
			controller.SetState("Map");
			
		}
	}
	
	private void calculateCameraDistance() {
		float MaxDist = 25;
		Vector3 p = shipTransform.position;
		// Only opponents within 1.5 times ball range count, and distances are compared as squares.
		float l = ship.GetBallRange() * 1.5f;
		l *= l;
		float maxSqr = 0;
		
		ship.radar.EachOpponent( delegate(Target op) {
			float sqr = (op.position - p).sqrMagnitude;

			if(sqr < l && sqr > maxSqr) {
				maxSqr = sqr;
			}
		});
		
		// The distance is twice the farthest counted opponent's distance, clamped to 18..25. An
		// opponent at 10 gives 20, one at 5 gives 18, and none also gives 18.
		warCameraDistance = Mathf.Max(18, Mathf.Min(MaxDist, Mathf.Sqrt(maxSqr) * 2));
	}

	private Vector3 calculateCenter() {
		float sqrMax = ship.GetBallRange() * 1.5f;
		sqrMax *= sqrMax;
		int count = 3;
		
		Vector3 p = shipTransform.position;
		// The ship's position is weighted three times. With the ship at the origin and one counted
		// opponent at (8,0,0), the center is (8,0,0)/4 = (2,0,0).
		Vector3 v = p * count;
		
		ship.radar.EachOpponent( delegate(Target op) {
			if((op.position - p).sqrMagnitude < sqrMax) {
				v += op.position;
				count++;
			}
		});
		
		return v / count;
	}

	private void calculateCameraPos()
	{
		Vector3 pos = shipTransform.position;

		bool haveEnemy = ship.radar.HasOpponent();
		// timeAccum is pinned at 4 while any opponent is on radar, or at 10 within 1.3 times ball
		// range. Otherwise it drains by Time.deltaTime.
		if(haveEnemy) {
			timeAccum = 4;
			if(ship.radar.HasOpponentOnStrikeDistance(ship.GetBallRange() * 1.3f)) {
				timeAccum = 10;
			}
		} else {
			timeAccum -= Time.deltaTime;
		}

		// Only strike distance (timeAccum 10) gives scale 1. A plain contact gives 2. Once
		// contacts are gone, the scale goes to 3 after timeAccum passes 0 and to 4 after it passes
		// -5.
		if(timeAccum > 5) {
			World.timeScale = 1;
		} else if(timeAccum > 0) {
			World.timeScale = 2;
		} else if(timeAccum > -5) {
			World.timeScale = 3;
		} else {
			World.timeScale = 4;
		}

		oper.fieldOfView = 60;

		if(sailGui.overviewDown)
		{
			forward = Vector3.zero;

			oper.point = pos - shipTransform.TransformDirection(new Vector3(0, -1f, 2).normalized) * 17;
			oper.look = pos + shipTransform.forward * 100;

		} else if(timeAccum > 0) {
			
			// The combat direction is captured once on entry, so the camera keeps a fixed world
			// direction instead of turning with the ship.
			if(forward == Vector3.zero) {
				forward = shipTransform.TransformDirection(new Vector3(0, 1.6f, -1));
			}

			// The combat distance is recomputed every 30th frame instead of every frame.
			if(Time.frameCount % 30 == 0) {
				calculateCameraDistance();
			}

			oper.look = pos;
			oper.point = oper.look + forward.normalized * warCameraDistance;
			
		} else {
			forward = Vector3.zero;
			
			oper.point = pos - shipTransform.TransformDirection(new Vector3(0, -1f, 2).normalized) * 17;
			oper.look = pos + shipTransform.forward * 100;
		}
	}
	
	public void Exit()
	{
		World.timeScale = 1;
		
		Application.LoadLevel(0);
	}

}
