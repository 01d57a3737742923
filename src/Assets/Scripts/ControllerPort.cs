/*
 * Port menu state: Start aims the camera at the port from beyond the ship, and each GUI pass shows
 * the port title and buttons that switch to the Shipyard, Help and Sail states.
 */
using UnityEngine;

public class ControllerPort : GuiControllerState {

	public Texture textureShipyard;

	public Texture textureHelp;

	public Texture textureSail;

	protected override void Start ()
	{
		base.Start();

		Vector3 p = ship.transform.position;

		oper.look = port.transform.position + Vector3.up * 2;
		// The camera point is 10 units past the ship on the line from port to ship, and 6 up; a
		// port at the origin and a ship at (20,0,0) give (30,6,0).
		oper.point = p + (p - port.transform.position).normalized * 10 + Vector3.up * 6;
	}

	protected override void Compose (Rect bounds)
	{
		GUI.Label(bounds.Inset(10).Resize(0, 0, 600, 100), port.title, "LabelTitle");

		if(GUI.Button(new Rect(bounds.xMax - 200, 140, 200, 200), textureShipyard)) {
			PlayTap();
			controller.SetState("Shipyard");
		}

		if(GUI.Button(new Rect(bounds.xMax - 200, 300, 200, 200), textureHelp)) {
			PlayTap();
			controller.SetState("Help");
		}

		if(GUI.Button(new Rect(bounds.xMax - 200, 460, 200, 200), textureSail)) {
			PlayTap();
			controller.SetState("Sail");
		}
	}
}
