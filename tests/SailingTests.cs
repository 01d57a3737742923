/*
 * Tests sailing play: speed and steering, cannon fire with its range and reload, enemy routes and
 * attacks, crushing targets and the points, crates and debris that follow, upgrades, saving the
 * ship, phone steering, and the splashes and waves that missiles and islands make. Helpers look
 * scene objects up again on each use, count spawned copies by their "(Clone)" name, put the
 * player's ship straight south of a target, hold a key for a number of steps, and drop one of the
 * ship's cannon balls onto a point. Most tests start a new game, arrange positions, damage or hold
 * contents, wait, and then read damage, counts, levels and the controller's state.
 */
using System.Linq;
using UnityEngine;

namespace Tests;

using Xunit;

public class SailingTests : Session
{
	/// <summary>
	/// These are properties, so each use searches the current scene again and sees replaced or
	/// destroyed objects.
	/// </summary>
	static Fortress fort => Find<Fortress>("Fortress");
	static Ship pirate => Find<Ship>("Pirate");
	static Hold hold => controller.hold;
	static CameraOperator oper => Camera.main.GetComponent<CameraOperator>();
	/// <summary>
	/// Only objects named n plus "(Clone)" count, so scene objects carrying the bare name are left
	/// out.
	/// </summary>
	static int Count(string n) => Object.FindObjectsOfType(typeof(GameObject)).Count(o => o.name == n + "(Clone)");
	// Puts the ship d south of t, heading north at it
	static void Aim(Component t, float d) => ship.position = t.transform.position - new Vector3(0, 0, d);
	/// <summary>
	/// Press, hold for the given number of steps, release, then wait one more step so the release
	/// is seen before the caller checks.
	/// </summary>
	static void Hold(KeyCode k, int frames) { Host.Press(k); Wait(frames); Host.Release(k); Wait(1); }
	// A cannon ball let fall just above a point
	static Missile Drop(Vector3 at) => (Missile)Object.Instantiate(ship.kernelSource, at + Vector3.up, Quaternion.identity);

	[Fact]
	public void ShipSailsSteersByArrowsAndIsFollowedFastAwayFromEnemies()
	{
		NewGame();
		float z = ship.position.z;
		Wait(100);
		// With no enemy near, the ship covers over 20 units in 100 steps while time runs four
		// times as fast.
		Assert.True(ship.position.z > z + 20);
		Assert.Equal(4, Time.timeScale);
		Host.Press(KeyCode.RightArrow);
		Wait(10);
		Assert.Equal(15, ship.turnSpeed);
		Assert.InRange(ship.transform.eulerAngles.y, 5, 90);
		Hold(KeyCode.LeftArrow, 1);
		Assert.Equal(0, ship.turnSpeed);
		Host.Press(KeyCode.LeftArrow);
		Wait(1);
		Assert.Equal(-15, ship.turnSpeed);
		Assert.InRange((Camera.main.transform.position - ship.position).magnitude, 5, 30);
		// A trail mesh that has vertices shows that the wake is being built as the ship moves.
		Assert.NotEmpty(ship.transform.Find("Trail").GetComponent<MeshFilter>().mesh.vertices);
	}

	[Fact]
	public void SpaceFiresTheCannonsAtTheTarget()
	{
		NewGame();
		// 25 units south of the fort is inside cannon range, so one press fires every cannon.
		Aim(fort, 25);
		Hold(KeyCode.Space, 1);
		Assert.Equal(ship.cannonCount, Count("Kernel"));
		Wait(100);
		// Every ball hits the fort within 100 steps, and nothing hits the player.
		Assert.Equal(ship.cannonCount * ship.cannonDamage, fort.damage);
		Assert.Equal(0, ship.damage);
	}

	[Fact]
	public void EnemiesSailTheirRouteAndAttackAndAKamikazeBlowsUp()
	{
		NewGame();
		Ship kamikaze = Find<Ship>("Kamikaze");
		Vector3 home = pirate.position;
		// Right is held for 1000 steps, so the player keeps turning while the pirate sails its
		// route, staying within three route radii of where it started.
		Host.Press(KeyCode.RightArrow);
		Wait(1000);
		Host.Release(KeyCode.RightArrow);
		Assert.InRange((pirate.position - home).magnitude, 0, 3 * pirate.GetComponent<ShipAI>().routeRadius);
		// Life is raised so that the kamikaze's blast alone cannot crush the player.
		ship.life = 1000;
		// The kamikaze is placed 30 ahead of the player and turned to face it.
		kamikaze.position = ship.position + ship.transform.forward * 30;
		kamikaze.transform.rotation = Quaternion.LookRotation(ship.position - kamikaze.position);
		float power = kamikaze.GetComponentInChildren<Bomb>().power;
		Wait(100);
		// A destroyed Unity object compares as false, so this checks that the kamikaze blew itself
		// up, leaving exactly its bomb's power as damage.
		Assert.False(kamikaze);
		Assert.Equal(power, ship.damage);
		// At 25 ahead, the pirate fires a full broadside within two steps; the sender of each
		// Kernel separates its balls from the player's.
		pirate.position = ship.position + ship.transform.forward * 25;
		Wait(2);
		Assert.Equal(pirate.cannonCount, Object.FindObjectsOfType(typeof(Kernel)).Count(k => ((Kernel)k).sender == pirate.gameObject));
	}

	[Fact]
	public void CrushedTargetThrowsDebrisAndACrateAndLevelsThePlayerUp()
	{
		NewGame();
		int level = controller.level;
		// Points are set 100 short of the next level, so the fort's points cross it and leave the
		// fort's points minus 100; for example, a fort worth 300 leaves 200 at the new level.
		controller.points = Controller.GetLevelCost(level + 1) - Controller.GetLevelCost(level) - 100;
		Aim(fort, 25);
		// One below its life, so any hit crushes the fort.
		fort.damage = fort.life - 1;
		int points = fort.points;
		Hold(KeyCode.Space, 1);
		Wait(100);
		Assert.Empty(Object.FindObjectsOfType(typeof(Fortress)));
		Assert.Equal((level + 1, points - 100, 3), (controller.level, controller.points, controller.skillPoints));
		Assert.Contains("sound Bonus", log);
		// The single crush gives one explosion of each kind and one crate.
		Assert.Equal((1, 1, 1), (Count("Explosion"), Count("StartExplosion"), Count("Crate")));
		Garbage[] garbage = Object.FindObjectsOfType(typeof(Garbage)).Cast<Garbage>().ToArray();
		Assert.Equal(2, garbage.Length);
		// Debris starts above the water, floats after 50 steps and is removed within 800 more.
		Assert.All(garbage, g => Assert.True(g.transform.position.y > 0));
		Wait(50);
		Assert.All(garbage, g => Assert.True(g.isFloating));
		Wait(800);
		Assert.All(garbage, g => Assert.False(g));
		// Points for two steps of this level at once raise one level, as the next step costs more
		int step = Controller.GetLevelCost(level + 2) - Controller.GetLevelCost(level + 1);
		controller.points = 0;
		controller.IncPoints(2 * step);
		Assert.Equal((level + 2, step), (controller.level, controller.points));
	}

	[Fact]
	public void ShipTouchingACrateRepairsAndLoadsItsGoods()
	{
		NewGame();
		Crate crate = Find<Crate>("Crate");
		(crate.life, ship.damage, int count) = (30, 40, crate.count);
		Wait(200);
		Assert.False(crate);
		Assert.Equal(10, ship.damage);
		Assert.Equal(count, hold.goods[(int)crate.good]);
		Assert.Contains("sound Get", log);
	}

	[Fact]
	public void HitsAndShotsBounceTheCameraLifeBarsShowAndDeathFails()
	{
		NewGame("Hard");
		// A ball dropped onto the player's ship does twice its power in damage on Hard.
		float power = Drop(ship.position).power;
		Wait(1);
		Assert.Equal(2 * power, ship.damage);
		// The hit kicks the camera operator's bounce offset past 0.5.
		Assert.True(oper.bounce.magnitude > 0.5f);
		Wait(50);
		float life = ship.GetLifeProgress();
		// The HUD life bar and a spawned Lifebar clone, through its x scale, both show the same
		// life fraction.
		Assert.Equal(life, controller.GetComponentInChildren<SailGui>().lifeBar.progress);
		Assert.Contains(Object.FindObjectsOfType(typeof(Transform)), t => t.name == "Lifebar(Clone)" && ((Transform)t).localScale.x == life);
		// A target behind the camera, a little to its right: a marker, not a life bar, at the right edge of the GUI camera's view
		Transform cam = Camera.main.transform;
		// Multiplying by cam.rotation puts the fort 3 to the right and 10 behind in the camera's
		// own axes.
		fort.transform.position = cam.position + cam.rotation * new Vector3(3, 0, -10);
		Wait(1);
		Cursor cursor = Find<Cursor>("Cursor");
		// The cursor has two children per target, in the order of cursor.targets; the even one of
		// the fort's pair is the one checked.
		Transform marker = cursor.transform.GetChild(2 * cursor.targets.IndexOf(fort));
		Assert.True(marker.gameObject.active && marker.position.x > 7 && Mathf.Abs(marker.position.y) < 1);
		Aim(fort, 25);
		Hold(KeyCode.Space, 1);
		// Firing kicks the bounce backwards, to a z below -1.
		Assert.True(oper.bounce.z < -1);
		// With one point of life left, the next dropped ball is fatal, and the Fail screen shows.
		ship.damage = ship.life - 1;
		Drop(ship.position);
		Wait(2);
		Assert.Equal("Fail", state);
		Assert.True(Drawn("label You died..."));
	}

	[Fact]
	public void ShipStopsInPortSavesAndSailsOnBySail()
	{
		NewGame();
		Aim(Find<Port>("Port"), 30);
		Wait(50);
		Assert.Equal(Vector3.zero, ship.GetVelocity());
		// Arrival saves into slot 0 under the port's name.
		Assert.StartsWith("Port Royal", Game.GetSlotTitle(0));
		// The start quest completes on arrival, so its screen comes before the Port screen.
		Assert.Equal("Quest", state);
		Click("Yes");
		Assert.Equal("Port", state);
		Click("Sail");
		Wait(1);
		Assert.Equal("Sail", state);
		Assert.NotEqual(Vector3.zero, ship.GetVelocity());
	}

	[Fact]
	public void UpgradesRaiseSpeedArmorAndCannonDamage()
	{
		NewGame();
		ship.levelCannon = ship.levelArmor = ship.levelSail = 2;
		Vector3 p = ship.position;
		Wait(1);
		// Sail level 2 gives 1.2 times the base speed, measured over one step as distance over
		// Time.deltaTime, to two decimals.
		Assert.Equal(ship.speed * 1.2f, (ship.position - p).magnitude / Time.deltaTime, 2);
		float power = Drop(ship.position).power;
		Wait(1);
		// Armor level 2 cuts a ball's damage to 0.7 of its power.
		Assert.Equal(0.7f * power, ship.damage, 3);
		Aim(fort, 25);
		Hold(KeyCode.Space, 1);
		Wait(100);
		// Cannon level 2 gives 1.5 times the damage per ball.
		Assert.Equal(ship.cannonCount * ship.cannonDamage * 1.5f, fort.damage);
		// Repair(100) covers the damage taken above and leaves none.
		ship.Repair(100);
		Assert.Equal(0, ship.damage);
	}

	[Fact]
	public void SaveKeepsTheShipAndTheHoldForTheLoad()
	{
		NewGame();
		// The next step lets the Brig from the scene's ShipFake take over before ship is read and
		// changed.
		controller.NewShip(Find<ShipFake>("Brig").shipSource);
		Wait(1);
		(ship.damage, ship.levelCannon, ship.levelArmor, ship.levelSail) = (30, 1, 2, 3);
		hold.goods[(int)Good.Bomb] = 4;
		controller.Save();
		Host.LoadLevel(1);
		Wait(1);
		Assert.Equal("Sail", state);
		// Each value set before the save comes back after level 1 is reloaded.
		Assert.Equal(("Brig", 30f, 1, 2, 3, 4), (ship.title, ship.damage, ship.levelCannon, ship.levelArmor, ship.levelSail, hold.goods[(int)Good.Bomb]));
	}

	[Theory]
	[InlineData(false, -0.45f, 6f)]
	[InlineData(true, 0f, 7.5f)]
	public void PhoneSteersByTiltOrByTheWheel(bool wheel, float tilt, float turn)
	{
		NewGame();
		Host.platform = RuntimePlatform.IPhonePlayer;
		Game.UseWheel = wheel;
		// The touch at (192, 100) is added in both cases. With the wheel off, the tilt of -0.45
		// gives a turn of 6; with the wheel on and no tilt, the touch gives 7.5, and only then is
		// the wheel drawn.
		Host.acceleration = new Vector3(0, tilt, 0);
		Host.touches.Add(new Touch { position = new Vector2(192, 100) });
		Wait(2);
		Assert.Equal(turn, ship.turnSpeed, 3);
		Assert.Equal(wheel, Drawn("image Wheel"));
	}

	[Fact]
	public void FightSlowsTimeAndUpHoldsTheOverview()
	{
		NewGame();
		// Just beyond 1.3 ball ranges from the fort, time runs at 2; at 30 units it drops to 1 and
		// the camera looks at the ship itself.
		Aim(fort, ship.GetBallRange() * 1.3f + 10);
		Wait(1);
		Assert.Equal(2, Time.timeScale);
		Aim(fort, 30);
		Wait(1);
		Assert.Equal(1, Time.timeScale);
		Assert.InRange((oper.look - ship.position).magnitude, 0, 1);
		Host.Press(KeyCode.UpArrow);
		Wait(1);
		// Holding up moves the look point about 100 ahead on z.
		Assert.InRange(oper.look.z - ship.position.z, 99, 101);
	}

	[Fact]
	public void CannonsFireOnlyInRangeAndAfterReload()
	{
		NewGame();
		// A ball shot at the cannons' angle with their ball speed comes down at the ball range
		float angle = Cannon.CANNON_ANGLE * Mathf.Deg2Rad;
		// Drop adds one unit upwards, so the ball starts at sea level at (60, 0, -60).
		Missile ball = Drop(new Vector3(60, -1, -60));
		ball.velocity = new Vector3(0, Mathf.Sin(angle), Mathf.Cos(angle)) * ship.ballSpeed;
		float z = 0;
		// z keeps the last position seen before the ball is removed on landing.
		while (ball) { z = ball.position.z; Wait(1); }
		// The distance flown is z + 60, since the ball started at z = -60, and it must land within
		// 2 of GetBallRange.
		Assert.InRange(z + 60, ship.GetBallRange() - 2, ship.GetBallRange() + 2);
		// At five units past range, holding fire for 10 steps launches nothing.
		Aim(fort, ship.GetBallRange() + 5);
		Hold(KeyCode.Space, 10);
		Assert.Equal(0, Count("Kernel"));
		Aim(fort, 25);
		// Fire is held for reloadTime times 60 steps; the damage expected in the end is four ball
		// hits.
		Hold(KeyCode.Space, (int)(ship.reloadTime * 60));
		Wait(100);
		Assert.Equal(4 * ship.cannonDamage, fort.damage);
	}

	[Theory]
	[InlineData(KeyCode.Alpha1, Good.Knippel, "Knippel")]
	[InlineData(KeyCode.Alpha2, Good.Carcass, "Carcass")]
	[InlineData(KeyCode.Alpha3, Good.Bomb, "Bomb")]
	public void NumberKeysFireAGoodWhileTheHoldHasOne(KeyCode key, Good good, string missile)
	{
		NewGame();
		Aim(fort, 25);
		// With one of the good in the hold, the key fires it and uses it up.
		hold.goods[(int)good] = 1;
		Hold(key, 1);
		Assert.Equal(1, Count(missile));
		Assert.Equal(0, hold.goods[(int)good]);
		// After 150 steps, with the hold empty, the key fires nothing new; n counts the missiles
		// that are still present.
		Wait(150);
		int n = Count(missile);
		Hold(key, 1);
		Assert.Equal(n, Count(missile));
	}

	[Fact]
	public void CarcassBurnsItsTargetForTheFireLifetime()
	{
		NewGame();
		Aim(fort, 25);
		hold.goods[(int)Good.Carcass] = 1;
		Hold(KeyCode.Alpha2, 1);
		Wait(100);
		// The carcass sets a Fire under the fort, and it is gone 600 steps later.
		Assert.NotNull(fort.GetComponentInChildren<Fire>());
		Wait(600);
		Assert.Null(fort.GetComponentInChildren<Fire>());
		// The fire's damage comes to about six cannon hits, within one.
		Assert.InRange(fort.damage, 6 * ship.cannonDamage - 1, 6 * ship.cannonDamage + 1);
	}

	[Fact]
	public void MissilesBoomOnIslandsAndSplashInTheWater()
	{
		NewGame();
		int splashes = Count("Splash");
		// One ball falls onto the island and one into open water, each from one unit above its
		// point.
		Drop(Find<Wave>("Island").transform.position);
		Drop(new Vector3(60, 0, -60));
		Wait(20);
		// The island gives one Boom; the water gives one WaterExplosion and one Splash more than
		// there were before.
		Assert.Equal(1, Count("Boom"));
		Assert.Equal(1, Count("WaterExplosion"));
		Assert.Equal(splashes + 1, Count("Splash"));
		// Waves run round the whole waterline of an island with no floor, the edge of its last triangle too
		Mesh island = Find<Wave>("Island").GetComponent<MeshFilter>().sharedMesh;
		GameObject rock = new GameObject("Rock");
		// Takes the island's first four triangles with the first one moved to the end, so the
		// triangle that closes the waterline is the last one read.
		rock.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = island.vertices, normals = island.normals, triangles = [.. island.triangles[3..12], .. island.triangles[..3]] };
		rock.AddComponent<Wave>();
		Wait(10);
		Assert.Equal(10, rock.transform.Find("Waves").GetComponent<MeshFilter>().sharedMesh.vertices.Length);
	}

	[Theory]
	[InlineData(true, 1)]
	[InlineData(false, 2)]
	public void PeacefulOrAlliedShipsDoNotFight(bool peace, int group)
	{
		NewGame();
		// The two cases are peace with group 1 and no peace with group 2; in neither does anyone
		// fire within 300 steps of held Space at 30 units.
		pirate.peace = peace;
		pirate.group = group;
		pirate.position = ship.position + new Vector3(0, 0, 30);
		Hold(KeyCode.Space, 300);
		Assert.Equal(0, Count("Kernel"));
		Assert.Equal(0, ship.damage);
	}

	[Fact]
	public void TargetCrushesAtItsLifeAndOnlyOnce()
	{
		NewGame();
		// The expected total counts each target's points once.
		int points = controller.points + fort.points + pirate.points;
		// One kernel's power short of its life, so exactly one ball crushes the fort.
		fort.damage = fort.life - ship.kernelSource.power;
		pirate.damage = pirate.life - 1;
		Drop(fort.position).sender = ship.gameObject;
		// Two balls go onto the pirate, each able to crush it; the points and the two crates show
		// that each target crushed only once.
		Drop(pirate.position).sender = Drop(pirate.position).sender = ship.gameObject;
		Wait(2);
		Assert.Empty(Object.FindObjectsOfType(typeof(Fortress)));
		Assert.Equal(points, controller.points);
		Assert.Equal(2, Count("Crate"));
	}

	[Theory]
	[InlineData(2, false)]
	[InlineData(0, true)]
	public void HoldTakesCrateGoodsUpToItsCapacity(int free, bool crateStays)
	{
		NewGame();
		Crate crate = Find<Crate>("Crate");
		// Knippel fills all but free places, and the crate carries another good that can take only
		// free places, since the check reads exactly free; with none free, the crate stays.
		hold.goods[(int)Good.Knippel] = hold.capacity - free;
		Wait(200);
		Assert.Equal(free, hold.goods[(int)crate.good]);
		Assert.Equal(crateStays, (bool)crate);
	}
}
