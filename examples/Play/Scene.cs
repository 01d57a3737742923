// The example start, doing the engine's part (loading the scene, passing keys and clicks): here the prefabs, resources and level 1.
using System;
using System.Reflection;
using UnityEngine;

public static class Scene
{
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

	static GameObject O(string name, GameObject parent = null, Vector3 p = default)
	{
		GameObject g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = p;
		return g;
	}

	static GameObject P(string name) => Host.MarkPrefab(O(name));

	// Adds a component; blank art: each Texture, AudioClip and Material field gets one named after the field
	static T C<T>(GameObject g, Action<T> init = null) where T : Component
	{
		T c = g.GetComponent<T>() ?? g.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			string n = f.Name.StartsWith("texture") ? f.Name[7..] : f.Name.StartsWith("audio") ? f.Name[5..] : char.ToUpper(f.Name[0]) + f.Name[1..];
			UnityEngine.Object v = f.FieldType == typeof(Texture) && !n.EndsWith("Slide") ? new Texture() : f.FieldType == typeof(Material) ? new Material()
				: f.FieldType == typeof(AudioClip) && f.Name.StartsWith("audio") ? new AudioClip() : null;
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
		GameObject g = P(name);
		C<ParticleEmitter>(g);
		C<ParticleAnimator>(g, a => a.autodestruct = true);
		return g;
	}

	static void Wreck(Target t)
	{
		t.explosionSource = explosion;
		t.garbageSources = new[] { garbage.GetComponent<Garbage>(), garbage.GetComponent<Garbage>() };
		t.crateSource = crate.GetComponent<Crate>();
	}

	// A ship prefab under Ships/<title>: collider, cannons (with their fire and smoke), trail, radar range
	static Ship MakeShip(string title, float speed, float life, float damage, float reload, int cannons, float range, int cargo, int price, int level, int points)
	{
		GameObject g = P(title);
		Ship ship = C<Ship>(g, s =>
		{
			s.title = title; s.speed = speed; s.life = life; s.cannonDamage = damage; s.reloadTime = reload; s.cannonCount = cannons;
			s.cargoCapacity = cargo; s.price = price; s.requiredLevel = level; s.points = points;
			s.kernelSource = kernel; s.knippelSource = knippel; s.carcassSource = carcass; s.bombSource = bomb;
			Wreck(s);
		});
		ship.radar.range = range;
		C<SphereCollider>(g, c => c.radius = 3);
		C<Trail>(g);
		C<MeshRenderer>(O("Hull", g));
		C<ResourceRef>(g, r => r.path = "Ships/" + title);
		for (int i = 0; i < cannons; i++)
		{
			GameObject k = O("Cannon", g, new Vector3(i % 2 * 3 - 1.5f, 1.5f, i / 2 * 2 - cannons / 2 + 1));
			C<Cannon>(k, c => { c.fireEmiter = C<ParticleEmitter>(O("Flash", k)); c.smokeEmiter = C<ParticleEmitter>(O("Smoke", k)); });
		}
		Host.RegisterResource("Ships/" + title, g);
		return ship;
	}

	static Quest MakeQuest(string path, Action<Quest> init)
	{
		GameObject g = P(path[7..]);
		C<ResourceRef>(g, r => r.path = path);
		Host.RegisterResource(path, g);
		return C(g, init);
	}

	static ControllerState S<T>(string name, Action<T> init = null) where T : ControllerState => C(P(name), init);

	public static void Register()
	{
		Host.RegisterResource("Game", C<Game>(P("Game"), g => g.skin = new GUISkin()).gameObject);
		splash = Fx("Splash");
		boom = Fx("Boom");
		explosion = Fx("Explosion");
		garbage = C<Garbage>(P("Garbage"), g => g.waterExplosion = splash).gameObject;
		crate = C<Crate>(P("Crate"), c => { c.good = Good.Knippel; c.count = 3; c.life = 30; }).gameObject;
		kernel = C<Kernel>(P("Kernel"));
		knippel = C<Missile>(P("Knippel"));
		Fire fire = C<Fire>(P("Fire"));
		Fx("Flames").transform.parent = fire.transform;
		carcass = C<Carcass>(P("Carcass"), c => c.fireSource = fire);
		bomb = C<Bomb>(P("Bomb"), b => b.explosionSource = boom);
		waterExplosion = C<WaterExplosion>(P("WaterExplosion"));
		waterExplosion.transform.rotation = Quaternion.Euler(90, 0, 0);
		message = C<GUIText>(P("Message"));
		C<MessageFade>(message.gameObject);
		startExplosion = Fx("StartExplosion").transform;
		smoke = Fx("SmokeParticles").particleEmitter;

		//                  title     speed life dmg reload cannons radar cargo price level points
		sloop = MakeShip("Sloop", 6, 100, 10, 2, 2, 100, 20, 1000, 0, 100);
		brig = MakeShip("Brig", 6.5f, 160, 12, 2, 4, 110, 40, 3000, 10, 200);
		frigate = MakeShip("Frigate", 7, 250, 15, 2, 6, 120, 60, 8000, 19, 400);
		pirate = MakeShip("Pirate", 6.5f, 70, 6, 3, 2, 75, 20, 1500, 0, 300);
		C<ShipAI>(pirate.gameObject, a => a.routeRadius = 30);
		kamikaze = MakeShip("Kamikaze", 9, 50, 0, 2, 0, 70, 5, 500, 0, 200);
		C<Bomb>(O("Bomb", kamikaze.gameObject, new Vector3(0, 0, 3)), b => { b.explosionSource = boom; b.power = 200; });
		C<Kamikaze>(kamikaze.gameObject);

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
			S<ControllerSelectDifficult>("Difficult"),
			S<ControllerSail>("Sail", s =>
			{
				GameObject g = s.gameObject;
				s.sailGui = C<SailGui>(g, u => { u.lifeBar = C<Bar>(O("LifeBar", g)); u.pointsBar = C<Bar>(O("PointsBar", g)); });
				cursor = C<Cursor>(O("Cursor", g), k => { k.markerSource = P("Marker").AddComponent<MeshRenderer>().transform; k.lifebarSource = P("Lifebar").AddComponent<MeshRenderer>().transform; });
			}),
			S<ControllerQuest>("Quest"), S<ControllerPort>("Port"), S<ControllerMap>("Map"), S<ControllerFail>("Fail"),
			S<ControllerShipyard>("Shipyard"), S<ControllerBuy>("Buy"), S<ControllerUpgrade>("Upgrade"),
			S<ControllerHelp>("Help", h =>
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
		GameObject cam = O("Main Camera", null, new Vector3(0, 20, -30));
		cam.tag = "MainCamera";
		C<CameraOperator>(cam, o => o.fieldOfView = 60);
		C<AudioListener>(cam);
		cursor.guiCamera = C<Camera>(O("GUI Camera")); // the Sail screen's Cursor draws with it

		GameObject world = O("World");
		C<World>(world, w =>
		{
			w.water = C<Water>(O("Water", world), x => x.explosionSource = waterExplosion);
			w.splashSource = splash;
			w.boomSource = boom;
		});
		C<Controller>(O("Controller"), c =>
		{
			c.sourceShip = sloop; c.startQuestSource = startQuest; c.states = states;
			c.messageSource = message; c.startExplosionSource = startExplosion;
		});

		GameObject port = O("Port", null, new Vector3(0, 0, 200));
		C<SphereCollider>(port, c => { c.isTrigger = true; c.radius = 20; });
		C<Circle>(O("Circle", port), c => c.radius = 20);
		C<Blink>(C<MeshRenderer>(O("Blink", port, new Vector3(0, 8, 0))).gameObject);
		C<Port>(port, p =>
		{
			p.title = "Port Royal";
			p.ships = new[] { C<ShipFake>(O("Brig", port, new Vector3(12, 0, 10)), f => f.shipSource = brig), C<ShipFake>(O("Frigate", port, new Vector3(-12, 0, 10)), f => f.shipSource = frigate) };
		});

		GameObject island = O("Island", null, new Vector3(-60, 0, 60));
		Mesh mesh = new Mesh { name = "Island" };
		mesh.vertices = new Vector3[] { new(0, 10, 0), new(-12, -2, -12), new(12, -2, -12), new(12, -2, 12), new(-12, -2, 12) };
		mesh.normals = Array.ConvertAll(mesh.vertices, v => new Vector3(v.x, 3, v.z).normalized);
		mesh.triangles = new[] { 0, 1, 4, 0, 4, 3, 0, 3, 2, 0, 2, 1, 1, 2, 3 };
		C<MeshFilter>(island, f => f.sharedMesh = mesh);
		C<MeshRenderer>(island);
		C<SphereCollider>(island, c => c.radius = 12);
		C<Wave>(island);

		GameObject fort = O("Fortress", null, new Vector3(-130, 0, 130));
		C<Fortress>(fort, f => { f.life = 300; f.points = 500; Wreck(f); });
		C<SphereCollider>(fort, c => c.radius = 6);
		C<Smoke>(O("Smoke", fort, new Vector3(0, 8, 0)), s => { s.emitterSource = smoke; s.emission = 5; });

		UnityEngine.Object.Instantiate(pirate, new Vector3(110, 0, 100), Quaternion.Euler(0, 270, 0)).name = "Pirate";
		UnityEngine.Object.Instantiate(kamikaze, new Vector3(110, 0, 640), Quaternion.Euler(0, 180, 0)).name = "Kamikaze";

		// A crate placed in the scene is only harvestable once its collider exists, which Crate makes in Throw -> deepAction:
		// so it is set afloat with its own Throw (it drops into the water and floats)
		C<Crate>(O("Crate", null, new Vector3(0, 0, 70)), c => { c.good = Good.Carcass; c.count = 5; }).Throw(Vector3.zero);
		C<Crate>(O("Crate", null, new Vector3(-20, 0, 100)), c => { c.good = Good.Bomb; c.count = 3; }).Throw(Vector3.zero);
	}
}
