/*
 * Full-screen map state: it draws the map, and it returns to the Sail state with a tap sound when
 * Tab or Escape goes down or the sail button is pressed.
 */
using UnityEngine;

public class ControllerMap : GuiControllerState {

	public Texture textureMap;

	public Texture textureSail;

	protected override void Update ()
	{
		base.Update();

		if(Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Escape)) {
			exit();
		}
	}

	protected override void Compose (Rect bounds)
	{
		GUI.DrawTexture(bounds, textureMap);

		if(GUI.Button(new Rect(bounds.xMax - 200, bounds.yMax - 200, 200, 200), textureSail)) {
			exit();
		}
	}

	private void exit() {
		PlayTap();
		controller.SetState("Sail");
	}
}
