/*
 * Phone sailing HUD: LateUpdate fills the life and points bars and, when the wheel is in use,
 * turns a touch on the bottom-left wheel into turn. OnGUI draws only on iPhone or Android. It
 * shows the wheel, a held overview button, and fire buttons for plain, knippel, carcass and bomb
 * shot in a row from the bottom-right corner, plus map and exit buttons along the top.
 */
using UnityEngine;

public class SailGui : MonoBehaviour {

	public Ship ship;

	public float turn;

	public bool overviewDown;

	public Bar lifeBar;

	public Bar pointsBar;

	public Texture textureWheel;
	public Texture textureOverview;
	public Texture textureFire;
	public Texture textureKnippel;
	public Texture textureCarcass;
	public Texture textureBomb;
	public Texture textureMap;
	public Texture textureExit;

	private const float SIZE = 128;

	private Rect wheelRect {
		get { return new Rect(0, Screen.height - SIZE * 2, SIZE * 2, SIZE * 2); }
	}

	private bool phone {
		get {
			return Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android;
		}
	}

	protected void LateUpdate () {
		lifeBar.progress = ship.GetLifeProgress();
		pointsBar.progress = Controller.sharedController.pointsProgress;

		turn = 0;
		if(phone && Game.UseWheel) {
			for(int i = 0; i < Input.touchCount; i++) {
				Vector2 p = Input.GetTouch(i).position;
				// Touch y counts from the bottom, so it is flipped to match wheelRect's top-based
				// GUI coordinates.
				p.y = Screen.height - p.y;
				if(wheelRect.Contains(p)) {
					// turn goes from -15 at the wheel's left edge, through 0 at x = 128, to +15 at
					// the right edge; x = 192 gives 7.5. A later touch inside the wheel overrides
					// an earlier one.
					turn = (p.x - SIZE) / SIZE * 15;
				}
			}
		}
	}

	private bool button (float x, float y, Texture texture) {
		return GUI.Button(new Rect(x, y, SIZE, SIZE), texture);
	}

	protected void OnGUI () {
		if(!phone) {
			return;
		}

		Controller controller = Controller.sharedController;
		float w = Screen.width - SIZE;
		float h = Screen.height - SIZE;

		if(Game.UseWheel) {
			GUI.DrawTexture(wheelRect, textureWheel);
		}

		overviewDown = GUI.RepeatButton(new Rect(w, h - SIZE, SIZE, SIZE), textureOverview);

		if(button(w, h, textureFire)) {
			ship.Fire();
		}
		if(button(w - SIZE, h, textureKnippel)) {
			ship.FireKnippel(controller.hold);
		}
		if(button(w - SIZE * 2, h, textureCarcass)) {
			ship.FireCarcass(controller.hold);
		}
		if(button(w - SIZE * 3, h, textureBomb)) {
			ship.FireBomb(controller.hold);
		}

		if(button(w, 0, textureMap)) {
			Game.sharedGame.PlayTap();
			controller.SetState("Map");
		}
		if(button(0, 0, textureExit)) {
			Game.sharedGame.PlayTap();
			SendMessageUpwards("Exit");
		}
	}
}
