/*
 * Tests the menu screens, checked by the controller's state name: the difficulty choice, fading
 * messages, the port, the shipyard with repair, upgrade and buy, help, the map, the fail screen,
 * the sailing HUD on phones, and music fading. Helpers wait until a named state comes up, reach
 * the port screen by sailing a new game into it, check that some drawn line contains a text, read
 * the current screen's private scroll position by reflection, and feed in a single touch for one
 * step. Tests click buttons, press keys and compare the state, drawn lines, money, ship values and
 * audio sources.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Tests;

using Xunit;

public class ScreenTests : Session
{
	/// <summary>
	/// Waits one step at a time, at most 3000 steps, and fails if the state never comes.
	/// </summary>
	static void Until(string s)
	{
		for (int n = 0; state != s && n < 3000; n++)
			Wait(1);
		Assert.Equal(s, state);
	}

	// A new game sailed north into the port; the start quest's completion read
	static void ToPort()
	{
		NewGame();
		Until("Quest");
		Click("Yes");
		Assert.Equal("Port", state);
	}

	/// <summary>
	/// This is a substring match, so a question checked without its price still passes; the step
	/// before it lets the screen draw.
	/// </summary>
	static void Shows(string text)
	{
		Wait(1);
		Assert.Contains(Host.drawn, d => d.Contains(text));
	}

	static float Scroll()
	{
		object s = controller.GetComponentInChildren<ControllerState>();
		// scrollPosition is a private field of the ControllerState under the controller, so it is
		// read through reflection.
		return ((Vector2)s.GetType().GetField("scrollPosition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s)).y;
	}

	static void Drag(float y, TouchPhase phase = TouchPhase.Moved)
	{
		// One touch at x 500 that moved 30 upwards, kept for one step and then cleared so that it
		// does not repeat.
		Host.touches.Add(new Touch { phase = phase, position = new Vector2(500, y), deltaPosition = new Vector2(0, 30) });
		Wait(1);
		Host.touches.Clear();
	}

	/// <summary>
	/// Gives null when no AudioSource on the game has that clip, as once a faded-out track is
	/// removed.
	/// </summary>
	static AudioSource Music(string clip) => Game.sharedGame.GetComponents<AudioSource>().FirstOrDefault(a => a.clip.name == clip);

	[Theory]
	[InlineData("Easy", 0)]
	[InlineData("Normal", 1)]
	[InlineData("Hard", 2)]
	public void DifficultyButtonBeginsANewGame(string button, int difficult)
	{
		// Moving the start quest source moves the new ship's starting point, which is checked
		// below.
		controller.startQuestSource.transform.position = new Vector3(5, 0, -5);
		Click(button);
		Assert.Equal(difficult, controller.difficult);
		Assert.Equal("Sail", state);
		Assert.Equal(new Vector3(5, 0, -5), ship.position);
		float t = Time.time;
		Until("Quest");
		// The start quest opens about three seconds of game time after the game begins.
		Assert.InRange(Time.time - t, 3f, 3.2f);
		Shows("label " + controller.quest.title);
	}

	[Fact]
	public void MessageFadesOutAndANewOneReplacesIt()
	{
		Time.timeScale = 1; // the Difficult screen slows time down
		controller.ShowMessage("One");
		Wait(1);
		controller.ShowMessage("Two");
		// After 140 steps only the second message remains, at full opacity; 35 steps later it is
		// half faded, and 30 steps after that it is gone.
		Wait(140);
		GUIText m = Assert.Single(Host.GUITexts());
		Assert.Equal("Two", m.text);
		Assert.Equal(1, m.material.color.a);
		Wait(35);
		Assert.InRange(m.material.color.a, 0.4f, 0.6f);
		Wait(30);
		Assert.Empty(Host.GUITexts());
	}

	[Fact]
	public void PortLeadsToShipyardHelpAndSail()
	{
		ToPort();
		Shows("label " + controller.port.title);
		Click("Shipyard");
		Assert.Equal("Shipyard", state);
		Click("Exit");
		Click("Help");
		Assert.Equal("Help", state);
		Click("Exit");
		Click("Sail");
		Assert.Equal("Sail", state);
		float z = ship.position.z;
		Wait(50);
		Assert.True(ship.position.z > z + 1);
	}

	[Fact]
	public void ShipyardRepairsAndLeadsToUpgradeBuyAndPort()
	{
		ToPort();
		Click("Shipyard");
		Wait(1);
		// No Repair button is drawn while the ship is undamaged.
		Assert.False(Drawn("button Repair"));
		ship.damage = 30;
		controller.moneys = 10000;
		Click("Repair");
		Shows("label Do you want to repair the ship for $ ");
		Click("Yes");
		Shows("label Your ship repaired!");
		Assert.Equal(0, ship.damage);
		Assert.True(controller.moneys < 10000);
		// This Yes closes the repaired notice and returns to the shipyard menu.
		Click("Yes");
		Click("Upgrade");
		Assert.Equal("Upgrade", state);
		Click("Exit");
		Click("Buy");
		Assert.Equal("Buy", state);
		Click("Exit");
		// Two Exits: Buy back to Shipyard, then Shipyard back to Port.
		Click("Exit");
		Assert.Equal("Port", state);
		// With no ships for sale, the shipyard keeps Upgrade but drops Buy.
		controller.port.ships = new ShipFake[0];
		Click("Shipyard");
		Shows("button Upgrade");
		Assert.False(Drawn("button Buy"));
	}

	[Theory]
	[InlineData(0.05f, 100, 0, "Your ship does not need repairs.", "Yes", 100, 0.05f)]
	[InlineData(30f, 0, 0, "You have no money for repairs.", "Yes", 0, 30f)]
	[InlineData(30f, 1000, 3, "Do you want to repair the ship for $ 70?", "Yes", 930, 0f)]
	[InlineData(30f, 50, 0, "You want to repair the ship in part for $ 50?", "Yes", 0, 10f)]
	[InlineData(30f, 1000, 0, "Do you want to repair the ship for $ 90?", "No", 1000, 30f)]
	public void RepairPriceFollowsDamageSkillAndMoney(float damage, int money, int skill, string question, string answer, int moneyAfter, float damageAfter)
	{
		ToPort();
		ship.life = 100;
		ship.price = 1000;
		ship.damage = damage;
		controller.moneys = money;
		controller.skills[(int)Skills.Repair] = skill;
		Click("Shipyard");
		Click("Repair");
		Shows("label " + question);
		// After the answer, a second Yes must still lead back to the shipyard menu, where Upgrade
		// is drawn.
		Click(answer);
		Click("Yes");
		Shows("button Upgrade");
		Assert.Equal(moneyAfter, controller.moneys);
		Assert.Equal(damageAfter, ship.damage, 3);
	}

	[Fact]
	public void UpgradeRaisesEachLevelForItsPrice()
	{
		ToPort();
		controller.moneys = 10000;
		Click("Shipyard");
		Click("Upgrade");
		// The first level of each upgrade costs a sixteenth of the ship's price, by integer
		// division; a price of 1000 gives $62.
		int p = ship.price / 16;
		Shows($"label $ {p}");
		// Three upgrades of four levels each give 12 grey stars at level 0, and three filled stars
		// after one of each.
		Assert.Equal(12, Host.drawn.Count(d => d == "image StarBW"));
		Click("Cannon");
		Click("Armor");
		Click("Sail");
		// The next level costs double.
		Shows("label $ " + ship.price * 2 / 16);
		Assert.Equal(3, Host.drawn.Count(d => d == "image Star"));
		Assert.Equal((1, 1, 1), (ship.levelCannon, ship.levelArmor, ship.levelSail));
		Assert.Equal(10000 - 3 * p, controller.moneys);
		Click("Exit");
		Assert.Equal("Shipyard", state);
	}

	[Fact]
	public void UpgradePriceDoublesUpToLevelFourAndNeedsTheMoney()
	{
		ToPort();
		// Money for levels 1 to 4 (price/16 times 1, 2, 4 and 8, each divided separately) plus
		// 10000 spare, so only the level cap stops the fifth click.
		controller.moneys = 10000 + Enumerable.Range(0, 4).Sum(i => ship.price * (1 << i) / 16);
		Click("Shipyard");
		Click("Upgrade");
		for (int i = 0; i < 5; i++)
		{
			int m = controller.moneys;
			Click("Cannon");
			Assert.Equal(i < 4 ? m - ship.price * (1 << i) / 16 : m, controller.moneys);
		}
		Assert.Equal(4, ship.levelCannon);
		// One short of a first level: Cannon and Armor show as images, not buttons, and no
		// first-level price is drawn.
		controller.moneys = ship.price / 16 - 1;
		Shows("image Cannon");
		Assert.False(Drawn("button Cannon"));
		Assert.True(Drawn("image Armor") && !Drawn("button Armor") && !Drawn($"label $ {ship.price / 16}"));
	}

	[Fact]
	public void BuyShowsThePortsShipsAndSellsOne()
	{
		ToPort();
		controller.skills[(int)Skills.Charisma] = 1;
		Ship a = controller.port.ships[0].shipSource, b = controller.port.ships[1].shipSource;
		// Charisma 1 takes 5% off, rounded; a price of 1000 sells for 950.
		int price = Mathf.RoundToInt(a.price * 0.95f);
		controller.moneys = price;
		controller.level = Mathf.Max(a.requiredLevel, b.requiredLevel);
		Click("Shipyard");
		Click("Buy");
		// The price is formatted with group separators, as in 1,234.
		Shows($"Price:\t {price:#,##0}$");
		// There is no Prev button on the first ship.
		Assert.True(Drawn($"label $ {price}") && Drawn("label " + a.title) && !Drawn("button Prev"));
		Click("Next");
		Shows("label " + b.title);
		Click("Prev");
		Click("Buy");
		Shows($"label A you sure want to buy {a.title} for {price}$?");
		Click("Yes");
		Assert.Equal("Shipyard", state);
		Assert.Equal(a.title, ship.title);
		// The money set was exactly the price, so none is left.
		Assert.Equal(0, controller.moneys);
		Click("Buy");
		Key(KeyCode.Escape);
		Assert.Equal("Shipyard", state);
	}

	[Fact]
	public void BuyRefusesAShipAboveThePlayersLevelAndNoKeepsTheShip()
	{
		ToPort();
		controller.moneys = 100000;
		Ship a = controller.port.ships[0].shipSource;
		// One level short, so the first Buy is refused; after one more level, the offer goes
		// through.
		controller.level = a.requiredLevel - 1;
		Click("Shipyard");
		Click("Buy");
		Click("Buy");
		Shows("label You can not control this ship, yet...");
		Click("Yes");
		controller.level++;
		Click("Buy");
		Shows("label A you sure want to buy " + a.title);
		// No returns to the ship page with the money and the ship unchanged.
		Click("No");
		Shows("label " + a.title);
		Assert.Equal(100000, controller.moneys);
		Assert.NotEqual(a.title, ship.title);
	}

	[Fact]
	public void HelpShowsItsPagesScrollsAndGoesBack()
	{
		ToPort();
		Click("Help");
		Wait(1);
		ControllerHelp h = controller.GetComponentInChildren<ControllerHelp>();
		for (int i = 0; i < h.images.Length; i++)
			Assert.True(Drawn("image " + h.images[i].name) && Drawn("label " + h.infos[i]));
		// A moved touch at y 400 scrolls help by its delta of 30.
		Drag(400);
		Assert.Equal(30, Scroll());
		Click("Exit");
		Assert.Equal("Port", state);
		Click("Help");
		Key(KeyCode.Escape);
		Assert.Equal("Port", state);
	}

	[Fact]
	public void QuestViewScrollsOnlyByATouchMovedInsideIt()
	{
		Click("Easy");
		Until("Quest");
		Wait(1);
		// A stationary touch and a moved one at y 683 leave the scroll at 0; only a moved touch at
		// y 85 scrolls.
		Drag(85, TouchPhase.Stationary);
		Drag(683);
		Assert.Equal(0, Scroll());
		Drag(85);
		Assert.Equal(30, Scroll());
	}

	[Fact]
	public void MapOpensFromSailAndGoesBack()
	{
		NewGame();
		Wait(21);
		Key(KeyCode.Tab);
		Assert.Equal("Map", state);
		Shows("image Map");
		Click("Sail");
		Assert.Equal("Sail", state);
		// Tab right after returning from the map does nothing; 21 steps later, two Tabs open the
		// map and close it again, and Escape opens it too.
		Key(KeyCode.Tab);
		Assert.Equal("Sail", state);
		Wait(21);
		Key(KeyCode.Tab);
		Key(KeyCode.Tab);
		Assert.Equal("Sail", state);
		Key(KeyCode.Escape);
		Assert.Equal("Map", state);
		// a key held a tenth of a second, as a player presses it
		Host.Press(KeyCode.Escape);
		Wait(5);
		Host.Release(KeyCode.Escape);
		Wait(1);
		Assert.Equal("Sail", state);
	}

	[Fact]
	public void FailYesContinuesFromTheLastSave()
	{
		NewGame("Hard");
		ship.Crush();
		Wait(1);
		Assert.Equal("Fail", state);
		Shows("label You died...");
		// Yes rebuilds the controller from the last save, so the reference changes but the Hard
		// difficulty 2 is kept.
		Controller old = controller;
		Click("Yes");
		Wait(1);
		Assert.NotSame(old, controller);
		Assert.Equal("Sail", state);
		Assert.Equal(2, controller.difficult);
	}

	[Fact]
	public void SailHudShowsBarsAndOnPhonesItsButtons()
	{
		NewGame();
		SailGui g = Find<SailGui>("Sail");
		// A quarter of life as damage leaves the bar at 0.75.
		ship.damage = ship.life / 4;
		Wait(1);
		Assert.Equal(0.75f, g.lifeBar.progress, 3);
		Assert.Equal(controller.pointsProgress, g.pointsBar.progress, 3);
		// The Fire button is only drawn on phones.
		Assert.False(Drawn("button Fire"));
		Host.platform = RuntimePlatform.IPhonePlayer;
		Game.UseWheel = true;
		Shows("image Wheel");
		Assert.True(new[] { "Overview", "Fire", "Knippel", "Carcass", "Bomb", "Map", "Exit" }.All(b => Drawn("button " + b)));
		Host.touches.Add(new Touch { position = new Vector2(192, 100) });
		Wait(2);
		Host.touches.Clear();
		// The wheel touch turns the ship by 7.5, as in the steering test.
		Assert.Equal(7.5f, ship.turnSpeed, 3);
		Click("Overview");
		Assert.True(g.overviewDown);
		ship.position = new Vector3(0, 0, -200); // away from the crate and the port
		Ship pirate = Find<Ship>("Pirate");
		// The pirate sits 30 to the ship's right, with life 1000 so the shots cannot crush it.
		pirate.position = ship.position + ship.transform.right * 30;
		pirate.life = 1000;
		Click("Fire");
		Assert.Contains(Object.FindObjectsOfType(typeof(Missile)), m => ((Missile)m).sender == ship.gameObject);
		// Each good is added once, the firing of one 110 steps after the next, and is used up by
		// its button.
		foreach (Good k in new[] { Good.Knippel, Good.Carcass, Good.Bomb })
		{
			controller.hold.Inc(k, 1);
			Wait(110);
			Click(k.ToString());
			Assert.Equal(0, controller.hold.goods[(int)k]);
		}
		Click("Map");
		Assert.Equal("Map", state);
		Click("Sail");
		// Exit must log a line starting with "Level 0", and the state still reads Sail.
		Click("Exit");
		Wait(2);
		Assert.Contains(log, l => l.StartsWith("Level 0"));
		Assert.Equal("Sail", state);
	}

	[Fact]
	public void QuestMusicFadesInAsThePreviousFadesOut()
	{
		NewGame();
		// Theme is at full volume while sailing; ten steps into the quest screen, Fanfare has
		// faded in to 0.1–0.3 and Theme out to 0.7–0.9, and 60 steps later Theme is gone with
		// Fanfare at 1.
		Assert.Equal(1, Music("Theme").volume);
		Until("Quest");
		Wait(10);
		Assert.True(Music("Fanfare").isPlaying);
		Assert.InRange(Music("Fanfare").volume, 0.1f, 0.3f);
		Assert.InRange(Music("Theme").volume, 0.7f, 0.9f);
		Wait(60);
		Assert.Null(Music("Theme"));
		Assert.Equal(1, Music("Fanfare").volume);
	}

	[Fact]
	public void MusicAndEffectsOffAreSilent()
	{
		// With music off, Theme plays at volume 0; with effects off, Theme is the only sound the
		// cleared log may record.
		Game.Music = false;
		Game.Effects = false;
		log.Clear();
		Click("Easy");
		Until("Quest");
		Wait(20);
		Assert.Equal(0, Music("Theme").volume);
		Assert.All(log.Where(l => l.StartsWith("sound ")), l => Assert.Equal("sound Theme", l));
	}
}
