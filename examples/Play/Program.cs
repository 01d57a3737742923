// The example start, doing the engine's part: loads the game's scene, runs its frames and passes it keys and clicks.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	static string F(float f) => (MathF.Round(f, 1) + 0f).ToString("0.0", CultureInfo.InvariantCulture); // + 0f: no "-0.0"
	static string V(Vector3 v) => $"{F(v.x)} {F(v.y)} {F(v.z)}";
	static float N(string s) => float.Parse(s, CultureInfo.InvariantCulture);
	/// <summary>
	/// Builds a touch from command words: a[1] and a[2] give the position, and a[3] and a[4] give
	/// the delta only for Moved. A swipe therefore needs four numbers, and too few words throw
	/// IndexOutOfRangeException, which Main reports as a bad command.
	/// </summary>
	static Touch T(string[] a, TouchPhase phase) => new Touch { position = new Vector2(N(a[1]), N(a[2])), deltaPosition = phase == TouchPhase.Moved ? new Vector2(N(a[3]), N(a[4])) : default, phase = phase };

	/// <summary>
	/// Prints one line per fact about the running game; without a shared controller only "no ship"
	/// is printed.
	/// </summary>
	static void Status()
	{
		Controller c = Controller.sharedController;
		if (!c)
		{
			Console.WriteLine("no ship");
			return;
		}
		ControllerState s = c.GetComponentInChildren<ControllerState>();
		Console.WriteLine($"state {(s ? s.name : "none")} level {c.level} points {c.points} skill points {c.skillPoints} money {c.moneys} difficulty {c.difficult}");
		Ship p = c.ship;
		if (!p)
			Console.WriteLine("no ship");
		else
		{
			Console.WriteLine($"ship {p.title} position {V(p.position)} heading {F(p.transform.eulerAngles.y)} speed {F(p.GetVelocity().magnitude)} damage {F(p.damage)} life {F(p.life)} cannon {p.levelCannon} armor {p.levelArmor} sail {p.levelSail}");
			// One count per Good, indexed by its int value, for example "hold Knippel 3 Carcass 0
			// Bomb 1".
			Console.WriteLine("hold" + string.Concat(Enum.GetValues<Good>().Select(g => $" {g} {c.hold.goods[(int)g]}")));
		}
		foreach (Quest q in c.GetComponentsInChildren<Quest>())
			Console.WriteLine($"quest {q.title}: {q.state} {q.acceptation}");
		foreach (Target t in World.sharedWorld.targets)
			if (t && t != p)
				Console.WriteLine($"target {t.name} position {V(t.position)} damage {F(t.damage)} life {F(t.life)}");
		foreach (Crate k in UnityEngine.Object.FindObjectsOfType(typeof(Crate)))
			Console.WriteLine($"crate {k.good} {k.count} position {V(k.transform.position)}");
		Camera cam = Camera.main;
		Console.WriteLine($"camera position {V(cam.transform.position)} look {V(cam.GetComponent<CameraOperator>().look)} time scale {Time.timeScale.ToString(CultureInfo.InvariantCulture)}");
		foreach (AudioSource m in Game.sharedGame.GetComponents<AudioSource>())
			Console.WriteLine($"music {m.clip.name} volume {F(m.volume)}");
	}

	public static void Main(string[] args)
	{
		// Logging goes to the console before anything loads, so anything logged while the first
		// level builds is printed.
		Host.Log = Console.WriteLine;
		Host.PlayerPrefsFile = args.Length > 0 ? args[0] : "PlayerPrefs.json";
		// Level builders must be registered before LoadLevel, which looks the number up in its
		// table and fails for an unregistered one.
		Scene.Register();
		Host.LoadLevel(0);
		for (string line; (line = Console.ReadLine()) != null;)
		{
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith('#'))
				continue;
			// Echoing piped commands puts each one in the output just before the lines it
			// produces.
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line.Trim());
			string arg = string.Join(' ', a.Skip(1));
			try
			{
				switch (a[0])
				{
					case "wait":
						// Each step runs one frame; zero or a negative count runs none, and a
						// non-number throws FormatException.
						for (int n = int.Parse(arg); n > 0; n--)
						{
							Host.Frame();
							Host.touches.RemoveAll(t => t.phase == TouchPhase.Moved); // a moved touch lasts one frame
						}
						break;
					case "press":
					case "release":
						// Enum.TryParse also accepts numbers such as "97", so a key is only taken
						// by name when it starts with a letter.
						if (!Enum.TryParse(arg, out KeyCode k) || !char.IsLetter(arg[0]))
							Console.WriteLine("error: unknown key " + arg);
						else if (a[0] == "press")
							Host.Press(k);
						else
							Host.Release(k);
						break;
					case "click":
						// The name is checked in the next frame's OnGUI, where the first button
						// drawn with that text or texture name returns true and uses the click up.
						Host.Click(arg);
						break;
					case "tilt":
						Host.acceleration = new Vector3(N(a[1]), N(a[2]), N(a[3]));
						break;
					case "touch": // held still at X Y (Unity's touch position: from the bottom left) until untouch
						// Only one held touch exists at a time; a new one replaces the old.
						Host.touches.RemoveAll(t => t.phase == TouchPhase.Stationary);
						Host.touches.Add(T(a, TouchPhase.Stationary));
						break;
					case "untouch":
						Host.touches.RemoveAll(t => t.phase == TouchPhase.Stationary);
						break;
					case "swipe": // a touch at X Y moved by DX DY, for the next frame
						Host.touches.Add(T(a, TouchPhase.Moved));
						break;
					case "platform":
						Host.platform = Enum.Parse<RuntimePlatform>(arg);
						break;
					case "screen":
						// Lists what the last frame's OnGUI drew, then the text of every visible
						// GUIText.
						foreach (string d in Host.drawn)
							Console.WriteLine(d);
						foreach (GUIText t in Host.GUITexts())
							Console.WriteLine("text " + t.text);
						break;
					case "status":
						Status();
						break;
					default:
						Console.WriteLine("error: unknown command " + a[0]);
						break;
				}
			}
			catch (Exception e) when (e is FormatException or ArgumentException or IndexOutOfRangeException)
			{
				// Only parse, argument and index errors become error lines; any other exception
				// ends the program.
				Console.WriteLine($"error: bad {a[0]} command: {line.Trim()}");
			}
		}
	}
}
