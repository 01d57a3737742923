/*
 * Base for controller states drawn with the immediate-mode GUI: OnGUI sets the game's skin and
 * calls whatever delegate gui holds with the full-screen rect. Start points gui at normalGui,
 * which calls Compose for subclasses to override. ShowMessage and YesNoQuestion swap gui for a
 * message page with one or two buttons, and that page stays until something reassigns gui,
 * typically the done callback.
 */
using UnityEngine;

public class GuiControllerState : ControllerState {

	public delegate void GuiDelegate(Rect bounds);

	public Texture textureYes;

	public Texture textureNo;

	public Texture textureQuest;

	protected GuiDelegate gui;

	protected override void Start ()
	{
		base.Start();

		gui = normalGui;
	}

	protected void OnGUI ()
	{
		GUI.skin = Game.sharedGame.skin;

		if(gui != null) {
			gui(new Rect(0, 0, Screen.width, Screen.height));
		}
	}

	protected virtual void normalGui (Rect bounds)
	{
		Compose(bounds);
	}

	protected virtual void Compose (Rect bounds)
	{
	}

	protected void ShowMessage (string text, System.Action done)
	{
		gui = delegate(Rect bounds) {
			drawMessage(bounds, text);

			if(GUI.Button(new Rect((bounds.xMax - 200) / 2, bounds.yMax - 200, 200, 200), textureYes)) {
				PlayTap();
				done();
			}
		};
	}

	protected void YesNoQuestion (string text, System.Action<bool> done)
	{
		gui = delegate(Rect bounds) {
			drawMessage(bounds, text);

			if(GUI.Button(new Rect(200, bounds.yMax - 200, 200, 200), textureYes)) {
				PlayTap();
				done(true);
			} else if(GUI.Button(new Rect(bounds.xMax - 400, bounds.yMax - 200, 200, 200), textureNo)) {
				PlayTap();
				done(false);
			}
		};
	}

	private void drawMessage (Rect bounds, string text)
	{
		GUI.DrawTexture(bounds, textureQuest);

		GUI.Label(new Rect(100, 100, bounds.xMax - 200, bounds.yMax - 350), text, "LabelTitle");
	}

	protected void updateScrollPosition (Rect rect, ref Vector2 scrollPosition)
	{
		for(int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);

			// Touch y counts from the bottom while GUI rects count from the top, so y is flipped
			// before the test; deltaPosition.y is added without flipping.
			if(touch.phase == TouchPhase.Moved && rect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) {
				scrollPosition.y += touch.deltaPosition.y;
			}
		}
	}
}
