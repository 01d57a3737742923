// The example start, doing the engine's part: loads the game's scene, runs its frames and passes it keys and clicks.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	static string F(float f) => f.ToString("0.0", CultureInfo.InvariantCulture);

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
			Vector3 v = p.position;
			Console.WriteLine($"ship {p.title} position {F(v.x)} {F(v.y)} {F(v.z)} heading {F(p.transform.eulerAngles.y)} speed {F(p.GetVelocity().magnitude)} damage {F(p.damage)} life {F(p.life)} cannon {p.levelCannon} armor {p.levelArmor} sail {p.levelSail}");
			Console.WriteLine("hold" + string.Concat(Enum.GetValues<Good>().Select(g => $" {g} {c.hold.goods[(int)g]}")));
		}
		foreach (Quest q in c.GetComponentsInChildren<Quest>())
			Console.WriteLine($"quest {q.title}: {q.state} {q.acceptation}");
	}

	public static void Main(string[] args)
	{
		Host.Log = Console.WriteLine;
		Host.PlayerPrefsFile = args.Length > 0 ? args[0] : "PlayerPrefs.json";
		Scene.Register();
		Host.LoadLevel(0);
		for (string line; (line = Console.ReadLine()) != null;)
		{
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith('#'))
				continue;
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line.Trim());
			string arg = string.Join(' ', a.Skip(1));
			try
			{
				switch (a[0])
				{
					case "wait":
						for (int n = int.Parse(arg); n > 0; n--)
							Host.Frame();
						break;
					case "press":
					case "release":
						if (!Enum.TryParse(arg, out KeyCode k) || !char.IsLetter(arg[0]))
							Console.WriteLine("error: unknown key " + arg);
						else if (a[0] == "press")
							Host.Press(k);
						else
							Host.Release(k);
						break;
					case "click":
						Host.Click(arg);
						break;
					case "tilt":
						Host.acceleration = new Vector3(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture), float.Parse(a[3], CultureInfo.InvariantCulture));
						break;
					case "platform":
						Host.platform = Enum.Parse<RuntimePlatform>(arg);
						break;
					case "screen":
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
				Console.WriteLine($"error: bad {a[0]} command: {line.Trim()}");
			}
		}
	}
}
