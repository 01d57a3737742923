/*
 * Plays a new game from the first screen: picking Normal difficulty, sailing until the start
 * quest's screen opens, accepting it with Yes and sailing on north.
 */
using UnityEngine;

namespace Tests;

using Xunit;

public class PlayTests : Session
{
	[Fact]
	public void NewGameStartsOnTheQuestScreenAndSails()
	{
		Assert.Equal("Difficult", state);
		Click("Normal");
		Assert.Equal("Sail", state);
		Assert.Equal(1, controller.difficult);
		Wait(160);
		Assert.Equal("Quest", state);
		Click("Yes");
		Wait(100);
		Assert.Equal("Sail", state);
		Assert.True(ship.position.z > 5);
	}
}
