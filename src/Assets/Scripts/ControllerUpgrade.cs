/*
 * Upgrade screen where the player buys cannon, armor and sail levels with the controller's money.
 * Start places the camera beside the ship. Compose draws the money total and one row per skill.
 * skill draws four stars, shows the price of the next level and returns true only when an
 * affordable upgrade is pressed. Compose then subtracts that price and raises the level.
 */
using UnityEngine;

public class ControllerUpgrade : GuiControllerState {
	
	public Texture wallpaper;
	
	public Texture textureSail;
	
	public Texture textureArmor;
	
	public Texture textureCannon;
	
	public Texture textureExit;

	public Texture textureStar;

	public Texture textureStarBW;
	
	protected override void Start ()
	{
		base.Start();
		
		oper.look = ship.transform.position + new Vector3(0,2,0) +  ship.transform.forward * 2;
		oper.point = oper.look + ship.transform.right * 4 + ship.transform.forward * 2 + Vector3.up * 2;
	}

	private int getPrice(int level) {
		// The price doubles with each level. With ship.price 160, levels 0 to 3 cost 10, 20, 40
		// and 80.
		return ship.price * (1 << level) / 16;
	}

	private bool skill(float x, float y, int value, Texture tex) {
		Rect r = new Rect(x, y, 200, 200);
		int price = 0;
		// The stars begin 520 left of the icon: four 120-wide steps plus a 40 gap.
		float sx = x - 200 * 0.6f * 4 - 200 / 5;
		for(int a = 0; a < 4; a++) {
			Texture t = textureStar;
			if(a >= value) {
				t = textureStarBW;
			}
			Rect sr = new Rect(sx, y, 200, 200);
			GUI.DrawTexture(sr, t);
			if(a == value) {
				price = getPrice(a);
				if(controller.moneys >= price) {
					GUI.Label(sr, string.Format("$ {0}", price), "LabelMiddleCenter");
				}
			}
			sx += 200 * 0.6f;
		}

		// At level 4, price stays 0 and the icon is drawn with no button. It is also drawn with no
		// button when the money is short.
		if(value < 4 && controller.moneys >= price)
		{
			return GUI.Button(r, tex);
		}

		GUI.DrawTexture(r, tex);

		return false;
	}

	protected override void Compose (Rect bounds)
	{
		GUI.DrawTexture(bounds.Resize(1, 0, 298, bounds.height), wallpaper);

		GUI.Label(new Rect(0, bounds.yMax - 100, 300, 100), string.Format("$ {0}", controller.moneys), "LabelTitle");

		if(skill(bounds.xMax - 320, -20, ship.levelCannon, textureCannon)) {
			PlayTap();
			int p = getPrice(ship.levelCannon);
			controller.moneys -= p;
			ship.levelCannon++;
		}
		
		if(skill(bounds.xMax - 240, 140, ship.levelArmor, textureArmor)) {
			PlayTap();
			int p = getPrice(ship.levelArmor);
			controller.moneys -= p;
			ship.levelArmor++;
		}
		
		if(skill(bounds.xMax - 200, 300, ship.levelSail, textureSail)) {
			PlayTap();
			int p = getPrice(ship.levelSail);
			controller.moneys -= p;
			ship.levelSail++;
		}
		
		if(GUI.Button(new Rect(bounds.xMax - 200, 460, 200, 200), textureExit)) {
			PlayTap();
			exit();
		}
	}

	private void exit() {
		controller.SetState("Shipyard");
	}

	private void repair() {
	}
	
	private void buy() {
		controller.SetState("Buy");
	}
}
