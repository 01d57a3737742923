/*
 * Runs the shipyard screen, with the camera set beside the docked ship. It offers repair when the
 * ship is damaged, upgrade, buy when the port has ships for sale, and exit back to Port. Repair
 * asks first and costs less at higher Repair skill. When money is short it spends all of it on a
 * proportional partial repair.
 */
using UnityEngine;

public class ControllerShipyard : GuiControllerState {
	
	public Texture wallpaper;
	
	public Texture textureUpgrade;

	public Texture textureRepair;

	public Texture textureBuy;

	public Texture textureExit;

	protected override void Start ()
	{
		base.Start();

		oper.look = ship.transform.position + new Vector3(0,2,0) + ship.transform.forward * 3;
		oper.point = oper.look + ship.transform.right * 6 + ship.transform.forward * 4 + Vector3.up * 2;
		
		this.gui = normalGui;
	}

	protected override void normalGui (Rect bounds)
	{
		GUI.DrawTexture(bounds.Resize(1, 0, 298, bounds.height), wallpaper);

		if(ship.damage > 0) {
			if(GUI.Button(new Rect(bounds.xMax - 320, -20, 200, 200), textureRepair)) {
				PlayTap();
				repairQuestion();
			}
		}

		if(GUI.Button(new Rect(bounds.xMax - 240, 140, 200, 200), textureUpgrade)) {
			PlayTap();
			upgrade();
		}

		// The buy button is shown only when the port has ships for sale.
		if(port.ships != null && port.ships.Length > 0 && GUI.Button(new Rect(bounds.xMax - 200, 300, 200, 200), textureBuy)) {
			PlayTap();
			buy();
		}

		if(GUI.Button(new Rect(bounds.xMax - 200, 460, 200, 200), textureExit)) {
			PlayTap();
			exit();
		}
	}

	private void exit() {
		controller.SetState("Port");
	}

	private int getRepairPrice() {
		// Cost is 0.3 times 0.92 to the power of the skill, times the damaged fraction, times the
		// ship price. Skill 0, damage 50, life 100 and price 1000 give 150.
		float p = 0.3f * Mathf.Pow(0.92f, controller.GetSkill(Skills.Repair));
		return Mathf.RoundToInt(p * ship.damage / ship.life * ship.price);
	}

	private void repairQuestion() {
		if(ship.damage < 0.1f) {
			ShowMessage("Your ship does not need repairs.", delegate() {
				gui = normalGui;
			});
			return ;
		}

		// With no money the player is told so and no question is asked.
		if(controller.moneys == 0) {
			ShowMessage("You have no money for repairs.", delegate() {
				gui = normalGui;
			});
			return ;
		}

		int price = getRepairPrice();

		string message;

		if(price <= controller.moneys) {
			message = string.Format("Do you want to repair the ship for $ {0}?", price);
		} else {
			message = string.Format("You want to repair the ship in part for $ {0}?", controller.moneys); 
		}

		YesNoQuestion(message, delegate(bool result) {
			if(result) {
				repair();
			} else {
				gui = normalGui;
			}
		});
	}

	private void repair() {
		int price = getRepairPrice();

		// When money is short, all of it is spent and the repair below shrinks in proportion.
		price = Mathf.Min(controller.moneys, price);

		controller.moneys -= price;
		
		// This inverts the price formula with a factor of 4 where the price used 0.3. Price 150,
		// life 100, ship price 1000 and skill 0 give 150*4*100/1000 = 60.
		ship.Repair((price * 4 * ship.life) / ship.price / Mathf.Pow(0.92f, controller.GetSkill(Skills.Repair)));

		ShowMessage("Your ship repaired!", delegate() {
			gui = normalGui;
		});
	}

	private void upgrade() {
		controller.SetState("Upgrade");
	}

	private void buy() {
		controller.SetState("Buy");
	}
}
