using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

using Xunit;

// Each test runs the example's scene (level 1) on the engine stand-in, as examples/Play does.
public abstract class Session
{
	protected readonly List<string> log = new List<string>();

	/// <summary>
	/// Host is static and shared, so each test resets it, logs to its own list and loads level 1
	/// with one frame run. For the same reason tests must not run in parallel.
	/// </summary>
	protected Session()
	{
		Host.Reset();
		Host.Log = log.Add;
		Scene.Register();
		Host.LoadLevel(1);
		Wait(1);
	}

	protected static Controller controller => Controller.sharedController;
	protected static Ship ship => controller.ship;
	/// <summary>
	/// Null when no state object is under the controller.
	/// </summary>
	protected static string state => controller.GetComponentInChildren<ControllerState>()?.name;

	protected static void Wait(int frames)
	{
		for (; frames > 0; frames--)
			Host.Frame();
	}

	// Clicks a button by its text or texture name and runs the frame that draws it
	protected static void Click(string name)
	{
		Host.Click(name);
		Wait(1);
	}

	protected static void Key(KeyCode key)
	{
		Host.Press(key);
		Wait(1);
		Host.Release(key);
		Wait(1);
	}

	protected static bool Drawn(string line) => Host.drawn.Contains(line);

	// A new game on a difficulty, the start quest accepted, back to sailing
	protected static void NewGame(string difficulty = "Easy")
	{
		Click(difficulty);
		// 160 frames for the start quest to show before Yes accepts it.
		Wait(160);
		Click("Yes");
		Wait(1);
	}

	/// <summary>
	/// Throws when no object has the name.
	/// </summary>
	protected static T Find<T>(string name) where T : Component =>
		Object.FindObjectsOfType(typeof(T)).Cast<T>().First(c => c.name == name);
}
