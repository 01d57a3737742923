// The example start, doing the engine's part (loading the scene, passing keys and clicks): here the prefabs, resources and level 1.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Register builds the prefabs and resources once and keeps the ones the scene needs in the static
/// fields below; Level1 reads those fields, and Register hands Level1 to Host.RegisterLevel only
/// after all of them are set.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Prefabs shared between Register and Level1; they stay null until Register has run.
	/// </summary>
	static GameObject splash, boom, explosion, garbage, crate;
	static Kernel kernel;
	static Missile knippel;
	static Carcass carcass;
	static Bomb bomb;
	static Ship sloop, brig, frigate, pirate, kamikaze;
	static Quest startQuest;
	static Cursor cursor;
	static ControllerState[] states;
	static WaterExplosion waterExplosion;
	static GUIText message;
	static Transform startExplosion;
	static ParticleEmitter smoke;

	/// <summary>
	/// The parent is set before localPosition, so p is an offset from the parent; the parent setter
	/// keeps the world position, so setting p first would leave it as a world position. With no
	/// parent, p is a world position.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, Vector3 p = default)
	{
		GameObject g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = p;
		return g;
	}

	static GameObject MakePrefab(string name) => Host.MarkPrefab(Make(name));

	// Adds a component; blank art: each Texture, AudioClip and Material field gets one named after the field
	static T Add<T>(GameObject g, Action<T> init = null) where T : Component
	{
		// Reuses a component of that type already on the object, so calling Add twice for one type
		// configures one component instead of adding a second.
		T c = g.GetComponent<T>() ?? g.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			// The art name comes from the field name: a texture or audio prefix is dropped,
			// otherwise the first letter is raised, so textureSail gives Sail, audioFire gives
			// Fire and actor gives Actor.
			string n = f.Name.StartsWith("texture") ? f.Name[7..] : f.Name.StartsWith("audio") ? f.Name[5..] : char.ToUpper(f.Name[0]) + f.Name[1..];
			// Blank art goes only to Texture fields whose derived name does not end in Slide, to
			// every Material field, and to AudioClip fields whose name starts with audio, so
			// Quest's three slides and three music clips stay null unless init sets them.
			UnityEngine.Object v = f.FieldType == typeof(Texture) && !n.EndsWith("Slide") ? new Texture() : f.FieldType == typeof(Material) ? new Material()
				: f.FieldType == typeof(AudioClip) && f.Name.StartsWith("audio") ? new AudioClip() : null;
			// A field that already holds a value keeps it; init runs afterwards, so values it sets
			// override the blank art.
			if (v != null && f.GetValue(c) == null)
			{
				v.name = n;
				f.SetValue(c, v);
			}
		}
		init?.Invoke(c);
		return c;
	}

	static GameObject Fx(string name)
	{
		GameObject g = MakePrefab(name);
		Add<ParticleEmitter>(g);
		Add<ParticleAnimator>(g, a => a.autodestruct = true);
		return g;
	}

	/// <summary>
	/// Gives a ship or the fortress its wreck effects: the explosion prefab, the Garbage prefab
	/// listed twice, and the crate prefab. It reads fields set in Register, so it only works after
	/// they exist.
	/// </summary>
	static void Wreck(Target t)
	{
		t.explosionSource = explosion;
		t.garbageSources = new[] { garbage.GetComponent<Garbage>(), garbage.GetComponent<Garbage>() };
		t.crateSource = crate.GetComponent<Crate>();
	}

	// A ship prefab under Ships/<title>: collider, cannons (with their fire and smoke), trail, radar range
	static Ship MakeShip(string title, float speed, float life, float damage, float reload, int cannons, float range, int cargo, int price, int level, int points)
	{
		GameObject g = MakePrefab(title);
		// The init runs after blank art is assigned and reads kernel, knippel, carcass, bomb and,
		// through Wreck, explosion, garbage and crate, which Register must create before any
		// MakeShip call.
		Ship ship = Add<Ship>(g, s =>
		{
			s.title = title; s.speed = speed; s.life = life; s.cannonDamage = damage; s.reloadTime = reload; s.cannonCount = cannons;
			s.cargoCapacity = cargo; s.price = price; s.requiredLevel = level; s.points = points;
			s.kernelSource = kernel; s.knippelSource = knippel; s.carcassSource = carcass; s.bombSource = bomb;
			Wreck(s);
		});
		ship.radar.range = range;
		Add<SphereCollider>(g, c => c.radius = 3);
		Add<Trail>(g);
		Add<MeshRenderer>(Make("Hull", g));
		Add<ResourceRef>(g, r => r.path = "Ships/" + title);
		for (int i = 0; i < cannons; i++)
		{
			// Cannons alternate sides, x = -1.5 for even i and 1.5 for odd i, and integer division
			// pairs them along z: with 4 cannons, i = 0 and 1 get z = 0 - 2 + 1 = -1 and i = 2 and
			// 3 get z = 1; with 6 the pairs sit at -2, 0 and 2.
			GameObject k = Make("Cannon", g, new Vector3(i % 2 * 3 - 1.5f, 1.5f, i / 2 * 2 - cannons / 2 + 1));
			Add<Cannon>(k, c => { c.fireEmiter = Add<ParticleEmitter>(Make("Flash", k)); c.smokeEmiter = Add<ParticleEmitter>(Make("Smoke", k)); });
		}
		Host.RegisterResource("Ships/" + title, g);
		return ship;
	}

	static Quest MakeQuest(string path, Action<Quest> init)
	{
		// The prefab's name is the path minus its first 7 characters, so Quests/Start gives Start;
		// a path shorter than 7 characters throws.
		GameObject g = MakePrefab(path[7..]);
		Add<ResourceRef>(g, r => r.path = path);
		Host.RegisterResource(path, g);
		return Add(g, init);
	}

	static ControllerState MakeState<T>(string name, Action<T> init = null) where T : ControllerState => Add(MakePrefab(name), init);

	/// <summary>
	/// Order matters: the effect, missile and wreck prefabs come first because MakeShip reads them,
	/// and the ships, startQuest and states must exist before Level1 reads them.
	/// </summary>
	public static void Register()
	{
		Host.RegisterResource("Game", Add<Game>(MakePrefab("Game"), g => g.skin = new GUISkin()).gameObject);
		splash = Fx("Splash");
		boom = Fx("Boom");
		explosion = Fx("Explosion");
		garbage = Add<Garbage>(MakePrefab("Garbage"), g => g.waterExplosion = splash).gameObject;
		crate = Add<Crate>(MakePrefab("Crate"), c => { c.good = Good.Knippel; c.count = 3; c.life = 30; }).gameObject;
		kernel = Add<Kernel>(MakePrefab("Kernel"));
		knippel = Add<Missile>(MakePrefab("Knippel"));
		Fire fire = Add<Fire>(MakePrefab("Fire"));
		Fx("Flames").transform.parent = fire.transform;
		carcass = Add<Carcass>(MakePrefab("Carcass"), c => c.fireSource = fire);
		bomb = Add<Bomb>(MakePrefab("Bomb"), b => b.explosionSource = boom);
		waterExplosion = Add<WaterExplosion>(MakePrefab("WaterExplosion"));
		waterExplosion.transform.rotation = Quaternion.Euler(90, 0, 0);
		message = Add<GUIText>(MakePrefab("Message"));
		Add<MessageFade>(message.gameObject);
		startExplosion = Fx("StartExplosion").transform;
		smoke = Fx("SmokeParticles").particleEmitter;

		//                  title     speed life dmg reload cannons radar cargo price level points
		sloop = MakeShip("Sloop", 6, 100, 10, 2, 2, 100, 20, 1000, 0, 100);
		brig = MakeShip("Brig", 6.5f, 160, 12, 2, 4, 110, 40, 3000, 10, 200);
		frigate = MakeShip("Frigate", 7, 250, 15, 2, 6, 120, 60, 8000, 19, 400);
		pirate = MakeShip("Pirate", 6.5f, 70, 6, 3, 2, 75, 20, 1500, 0, 300);
		Add<ShipAI>(pirate.gameObject, a => a.routeRadius = 30);
		// Kamikaze has no cannons and zero cannon damage; its weapon is the bomb child 3 units
		// ahead of its centre, with power 200.
		kamikaze = MakeShip("Kamikaze", 9, 50, 0, 2, 0, 70, 5, 500, 0, 200);
		Add<Bomb>(Make("Bomb", kamikaze.gameObject, new Vector3(0, 0, 3)), b => { b.explosionSource = boom; b.power = 200; });
		Add<Kamikaze>(kamikaze.gameObject);

		// Quests chain by nextQuest: Start, then Pirates, then Patrol, which names none. Start
		// sets no failMessage and Add leaves failSlide null, so Quest.ShipCrushed never fails it;
		// Pirates sets a failMessage and can fail.
		startQuest = MakeQuest("Quests/Start", q =>
		{
			q.title = "A New Captain"; q.mandatory = true; q.points = 500; q.nextQuest = "Quests/Pirates";
			q.description = "The governor gives you a sloop. Pirates lurk to the east, a kamikaze comes from the north-east and a fortress guards the west.";
			q.task = "Sail north to Port Royal"; q.completeMessage = "Welcome to Port Royal! The shipyard repairs, upgrades and sells ships.";
			q.descriptionMusic = new AudioClip { name = "Theme" }; q.completeMusic = new AudioClip { name = "Fanfare" };
		});
		MakeQuest("Quests/Pirates", q =>
		{
			q.title = "Pirate Hunt"; q.points = 1000; q.nextQuest = "Quests/Patrol"; q.task = "Pirates lurk east of the crate: sail out, then come back to port for the bounty";
			q.completeMessage = "The governor pays the bounty."; q.failMessage = "Your ship went down. The pirates rule these waters, for now...";
			q.failMusic = new AudioClip { name = "Defeat" };
		});
		MakeQuest("Quests/Patrol", q =>
		{
			q.title = "Patrol"; q.points = 500; q.task = "Sail out of port, then come back";
			q.description = "The governor asks you to patrol the waters off Port Royal. A free captain may refuse.";
			q.completeMessage = "The waters are quiet. The governor thanks you.";
		});

		states = new[] {
			MakeState<ControllerSelectDifficult>("Difficult"),
			MakeState<ControllerSail>("Sail", s =>
			{
				GameObject g = s.gameObject;
				s.sailGui = Add<SailGui>(g, u => { u.lifeBar = Add<Bar>(Make("LifeBar", g)); u.pointsBar = Add<Bar>(Make("PointsBar", g)); });
				// The cursor field is set here, while the Sail state is built, so Level1 can give
				// it a GUI camera.
				cursor = Add<Cursor>(Make("Cursor", g), k => { k.markerSource = MakePrefab("Marker").AddComponent<MeshRenderer>().transform; k.lifebarSource = MakePrefab("Lifebar").AddComponent<MeshRenderer>().transform; });
			}),
			MakeState<ControllerQuest>("Quest"), MakeState<ControllerPort>("Port"), MakeState<ControllerMap>("Map"), MakeState<ControllerFail>("Fail"),
			MakeState<ControllerShipyard>("Shipyard"), MakeState<ControllerBuy>("Buy"), MakeState<ControllerUpgrade>("Upgrade"),
			MakeState<ControllerHelp>("Help", h =>
			{
				h.images = new[] { new Texture { name = "HelpSail" }, new Texture { name = "HelpFire" }, new Texture { name = "HelpPort" } };
				h.infos = new[] { "Arrows or tilt steer the ship, Up looks ahead, Tab shows the map.", "Space fires the cannons, 1 knippels, 2 carcasses, 3 drops a bomb.", "In port the shipyard repairs, upgrades and sells ships." };
			}),
		};

		Host.RegisterLevel(0, () =>
		{
			Debug.Log("Level 0 is the main menu, which is not part of this code: going on to level 1");
			Application.LoadLevel(1);
		});
		Host.RegisterLevel(1, Level1);
	}

	static void Level1()
	{
		GameObject cam = Make("Main Camera", null, new Vector3(0, 20, -30));
		cam.tag = "MainCamera";
		Add<CameraOperator>(cam, o => o.fieldOfView = 60);
		Add<AudioListener>(cam);
		cursor.guiCamera = Add<Camera>(Make("GUI Camera")); // the Sail screen's Cursor draws with it

		GameObject world = Make("World");
		Add<World>(world, w =>
		{
			w.water = Add<Water>(Make("Water", world), x => x.explosionSource = waterExplosion);
			w.splashSource = splash;
			w.boomSource = boom;
		});
		Add<Controller>(Make("Controller"), c =>
		{
			c.sourceShip = sloop; c.startQuestSource = startQuest; c.states = states;
			c.messageSource = message; c.startExplosionSource = startExplosion;
		});

		// Port Royal sits 200 units along +z from the origin; its trigger sphere has the Circle's
		// radius of 20, and Ship.OnTriggerEnter finds the Port through it, stops the ship and
		// reports to the controller.
		GameObject port = Make("Port", null, new Vector3(0, 0, 200));
		Add<SphereCollider>(port, c => { c.isTrigger = true; c.radius = 20; });
		Add<Circle>(Make("Circle", port), c => c.radius = 20);
		Add<Blink>(Add<MeshRenderer>(Make("Blink", port, new Vector3(0, 8, 0))).gameObject);
		Add<Port>(port, p =>
		{
			p.title = "Port Royal";
			p.ships = new[] { Add<ShipFake>(Make("Brig", port, new Vector3(12, 0, 10)), f => f.shipSource = brig), Add<ShipFake>(Make("Frigate", port, new Vector3(-12, 0, 10)), f => f.shipSource = frigate) };
		});

		GameObject island = Make("Island", null, new Vector3(-60, 0, 60));
		Mesh mesh = new Mesh { name = "Island" };
		// A square pyramid: apex at height 10, base corners at ±12 and height -2; the triangles
		// make its four sides and one base triangle.
		mesh.vertices = new Vector3[] { new(0, 10, 0), new(-12, -2, -12), new(12, -2, -12), new(12, -2, 12), new(-12, -2, 12) };
		// Each normal points along (x, 3, z) of its vertex, normalized: the apex gives straight
		// up, and the corner (12, -2, 12) gives (12, 3, 12) / 17.23, about (0.70, 0.17, 0.70).
		mesh.normals = Array.ConvertAll(mesh.vertices, v => new Vector3(v.x, 3, v.z).normalized);
		mesh.triangles = new[] { 0, 1, 4, 0, 4, 3, 0, 3, 2, 0, 2, 1, 1, 2, 3 };
		Add<MeshFilter>(island, f => f.sharedMesh = mesh);
		Add<MeshRenderer>(island);
		Add<SphereCollider>(island, c => c.radius = 12);
		Add<Wave>(island);

		GameObject fort = Make("Fortress", null, new Vector3(-130, 0, 130));
		Add<Fortress>(fort, f => { f.life = 300; f.points = 500; Wreck(f); });
		Add<SphereCollider>(fort, c => c.radius = 6);
		Add<Smoke>(Make("Smoke", fort, new Vector3(0, 8, 0)), s => { s.emitterSource = smoke; s.emission = 5; });

		// The copies have no controller, so Ship.Start sets them sailing at once; Euler(0, 270, 0)
		// points the pirate at -x, from x = 110 back towards the origin, and the kamikaze at 180
		// heads towards -z from z = 640.
		UnityEngine.Object.Instantiate(pirate, new Vector3(110, 0, 100), Quaternion.Euler(0, 270, 0)).name = "Pirate";
		UnityEngine.Object.Instantiate(kamikaze, new Vector3(110, 0, 640), Quaternion.Euler(0, 180, 0)).name = "Kamikaze";

		// A crate placed in the scene is only harvestable once its collider exists, which Crate makes in Throw -> deepAction:
		// so it is set afloat with its own Throw (it drops into the water and floats)
		Add<Crate>(Make("Crate", null, new Vector3(0, 0, 70)), c => { c.good = Good.Carcass; c.count = 5; }).Throw(Vector3.zero);
		Add<Crate>(Make("Crate", null, new Vector3(-20, 0, 100)), c => { c.good = Good.Bomb; c.count = 3; }).Throw(Vector3.zero);
	}
}
