/*
 * Tests the quest flow: offering a quest on the quest screen or by message, accepting or declining
 * it, completing it in port, failing it when the ship is crushed, and keeping quest and controller
 * values through a save and a fresh load of level 1. Quests live as components under the
 * controller, so helpers read them from there and add copies of quest resources there. The Prefab
 * helper edits the loaded resource itself, so the start quest of a game begun afterwards carries
 * the edit. Results are read back from the controller, the drawn screen lines, the sound log and
 * the JSON in the current save slot.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Tests;

using Xunit;

public class QuestTests : Session
{
	static Quest[] Quests() => controller.GetComponentsInChildren<Quest>();

	/// <summary>
	/// Instantiates a copy of the quest resource and parents it under the controller, which is
	/// where Quests() then finds it.
	/// </summary>
	static Quest AddQuest(string path)
	{
		Quest q = (Quest)Object.Instantiate(Resources.Load(path, typeof(Quest)));
		q.transform.parent = controller.transform;
		return q;
	}

	/// <summary>
	/// Returns the resource's own Quest rather than a copy, so a field set here shows up in any
	/// quest later made from it.
	/// </summary>
	static Quest Prefab(string path) => ((GameObject)Resources.Load(path)).GetComponent<Quest>();

	// The quest as the last save holds it
	static Hashtable Saved(string path) => ((ArrayList)((Hashtable)MiniJSON.JsonDecode(Game.GetSlotData(Game.sharedGame.slot)))["children"])
		.Cast<Hashtable>().FirstOrDefault(h => (string)h["resource-path"] == path);

	/// <summary>
	/// The ship is put right on the port, and two steps let the arrival take effect before the
	/// caller checks the screen.
	/// </summary>
	static void ToPort()
	{
		ship.position = ((Port)Object.FindObjectOfType(typeof(Port))).transform.position;
		Wait(2);
	}

	/// <summary>
	/// Ten times the ship's life as damage is fatal whatever damage the ship already has.
	/// </summary>
	static void Crush()
	{
		ship.Damage(ship.life * 10, null);
		Wait(2);
	}

	[Fact]
	public void SaveLoadsTheControllerShipAndQuestsInAFreshScene()
	{
		Click("Hard");
		Wait(160);
		Quest q = AddQuest("Quests/Pirates");
		q.state = Quest.State.Failed;
		// Each value set here has its place, in the same order, in the array checked after the
		// load; the Hard click gives the difficulty 2 at its front.
		controller.level = 5; controller.points = 321; controller.skillPoints = 2; controller.skills[1] = 3; controller.moneys = 1234;
		controller.hold.goods[2] = 4;
		Vector3 at = ship.position;
		// Yes accepts the start quest and saves, so the values set above are in the slot that the
		// level load reads back.
		Click("Yes");
		Host.LoadLevel(1);
		Wait(1);
		Assert.Equal(new[] { 2, 5, 321, 2, 3, 1234, 4 }, new[] { controller.difficult, controller.level, controller.points, controller.skillPoints, controller.skills[1], controller.moneys, controller.hold.goods[2] });
		Assert.Equal("MyShip", ship.name);
		Assert.Equal("Sloop", ship.title);
		Assert.True((ship.position - at).magnitude < 1);
		Assert.Equal("Sail", state);
		// Two quests come back: the accepted start quest and the added Pirates quest, Failed but
		// never accepted; sorting the strings makes the order of the children irrelevant.
		Assert.Equal(new[] { "A New Captain Normal Accepted", "Pirate Hunt Failed NotAccepted" }, Quests().Select(x => $"{x.title} {x.state} {x.acceptation}").OrderBy(s => s));
	}

	[Fact]
	public void StartQuestShowsOnTheQuestScreenAndYesAcceptsAndSaves()
	{
		Click("Easy");
		Wait(160);
		Quest q = Quests().Single();
		Assert.Equal("Quest", state);
		foreach (string line in new[] { "image Actor", "label " + q.title, "label " + q.description, "label Objective: " + q.task, "label Reward: " + q.points })
			Assert.True(Drawn(line), line);
		Click("Yes");
		Assert.Equal("Sail", state);
		Assert.Equal(Quest.AcceptationState.Accepted, q.acceptation);
		// The assertion holds only if the decoded value is a boxed double equal to 1.0, which is
		// how Accepted is stored in the save.
		Assert.Equal(1.0, Saved("Quests/Start")["acceptation"]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void NoIsOfferedOnlyForAQuestNotMandatoryAndCancelsIt(bool mandatory)
	{
		Prefab("Quests/Start").mandatory = mandatory;
		Click("Easy");
		Wait(160);
		// A mandatory quest draws no No button, so the click changes nothing: the quest screen
		// stays and the quest is kept; otherwise No removes the quest and sailing resumes.
		Assert.Equal(!mandatory, Drawn("button No"));
		Click("No");
		Assert.Equal(mandatory ? "Quest" : "Sail", state);
		Assert.Equal(mandatory ? 1 : 0, Quests().Length);
	}

	[Theory]
	[InlineData(null)]
	[InlineData("The governor asks for help.")]
	public void AcceptQuestsOffersANewQuestByScreenOrByMessage(string description)
	{
		NewGame();
		Quest q = AddQuest("Quests/Pirates");
		q.description = description;
		// Waits up to 300 steps for the game to act on the new quest, either by leaving Sail for
		// the quest screen or by accepting the quest outright.
		for (int i = 0; i < 300 && state == "Sail" && q.acceptation == Quest.AcceptationState.NotAccepted; i++)
			Wait(1);
		Wait(1);
		// With a description, the quest is offered on its screen and stays unaccepted until
		// answered; without one, it is accepted at once, its task is shown as a GUI text and the
		// acceptance is saved.
		if (description != null)
		{
			Assert.Equal("Quest", state);
			Assert.True(Drawn("label " + description));
			Assert.Equal(Quest.AcceptationState.NotAccepted, q.acceptation);
			return;
		}
		Assert.Contains(Host.GUITexts(), t => t.text == q.task);
		Assert.Equal(Quest.AcceptationState.Accepted, q.acceptation);
		Assert.Equal(1.0, Saved("Quests/Pirates")["acceptation"]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PortCompletesTheQuestWithItsScreenAndYesBringsTheNextQuest(bool completeActor)
	{
		NewGame();
		Quest q = Quests().Single();
		// With no complete actor, the completion screen falls back to the quest's Actor image.
		if (!completeActor)
			q.completeActor = null;
		int scores = controller.scores;
		ToPort();
		Assert.Equal("Quest", state);
		// The quest's points are already added on arrival, before Yes is clicked.
		Assert.Equal(scores + q.points, controller.scores);
		Assert.True(Drawn("label " + q.completeMessage));
		Assert.True(Drawn(completeActor ? "image CompleteActor" : "image Actor"));
		Assert.Contains("sound Fanfare", log);
		Click("Yes");
		Assert.Equal("Port", state);
		Assert.Equal("Pirate Hunt", Quests().Single().title);
	}

	[Fact]
	public void QuestWithoutCompleteMessageGoesStraightOn()
	{
		NewGame();
		Quests().Single().completeMessage = null;
		int scores = controller.scores;
		ToPort();
		Assert.Equal("Port", state);
		// The start quest is expected to give 500 points even when no completion screen is shown.
		Assert.Equal(scores + 500, controller.scores);
		Assert.Equal("Pirate Hunt", Quests().Single().title);
	}

	[Fact]
	public void CrushFailsAnAcceptedQuestAndYesResetsFromTheLastSave()
	{
		NewGame();
		Quest q = AddQuest("Quests/Pirates");
		string message = q.failMessage;
		// Accepting and then saving puts the accepted Pirates quest into the slot that Yes on the
		// fail screen reloads.
		q.Accept(controller);
		controller.Save();
		Crush();
		Assert.Equal("Quest", state);
		Assert.True(Drawn("label " + message));
		Assert.Contains("sound Defeat", log);
		Click("Yes");
		Wait(1);
		Assert.Equal("Sail", state);
		Assert.Equal("MyShip", ship.name);
		// After the reset, both the start quest and Pirates come back accepted as saved, and the
		// ship is back under its own name.
		Assert.Equal(new[] { Quest.AcceptationState.Accepted, Quest.AcceptationState.Accepted }, Quests().Select(x => x.acceptation));
	}

	[Fact]
	public void CrushWithNoAcceptedQuestThatCanFailShowsTheFailScreen()
	{
		NewGame();
		// The added quest is never accepted, so there is no quest to fail: the plain Fail screen
		// shows and no quests remain.
		AddQuest("Quests/Pirates");
		Crush();
		Assert.Equal("Fail", state);
		Assert.Empty(Quests());
	}

	[Fact]
	public void ContinuedGameDoesNotOfferAnAcceptedQuestAgain()
	{
		NewGame();
		// The new game leaves the start quest accepted and saved, so after the reload 100 steps
		// pass without its screen opening again.
		Host.LoadLevel(1);
		Wait(100);
		Assert.Equal("Sail", state);
		Assert.Equal(Quest.AcceptationState.Accepted, Quests().Single().acceptation);
	}

	[Fact]
	public void SlidesShowTheDescriptionAndTheCompletion()
	{
		Quest p = Prefab("Quests/Start");
		// Both textures are set on the prefab, so the start quest of the game begun below carries
		// them.
		p.descriptionSlide = new Texture { name = "DescriptionSlide" };
		p.completeSlide = new Texture { name = "CompleteSlide" };
		Click("Easy");
		Wait(160);
		foreach (string line in new[] { "image DescriptionSlide", "image SlideBackground", "image Actor", "label " + p.description })
			Assert.True(Drawn(line), line);
		Click("Yes");
		Assert.Equal(Quest.AcceptationState.Accepted, Quests().Single().acceptation);
		ToPort();
		Assert.True(Drawn("image CompleteSlide"));
		Assert.True(Drawn("label " + p.completeMessage));
		Click("Yes");
		Assert.Equal("Pirate Hunt", Quests().Single().title);
	}
}
