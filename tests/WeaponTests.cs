using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	/// <summary>
	/// Without a parent the object stays inactive, so its components start only when the test
	/// activates it after setting their fields. With a parent it follows the parent's active state.
	/// SetParent with false keeps local values, so pos is always a local position.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, Vector3 pos = default(Vector3))
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.SetParent(parent, false);
		else go.SetActive(false);
		go.transform.localPosition = pos;
		return go;
	}

	static Rigidbody Body(GameObject go, Vector3 velocity, bool kinematic = false)
	{
		Rigidbody rb = go.AddComponent<Rigidbody>();
		// Gravity is off so a velocity set here stays constant unless a component changes it; the
		// tests compare exact speeds and displacements.
		rb.useGravity = false;
		rb.isKinematic = kinematic;
		rb.velocity = velocity;
		return rb;
	}

	static BoxCollider Box(GameObject go, float size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = Vector3.one * size;
		// Bullets, missiles, rockets and bombs get trigger boxes; targets, aircraft and terrain
		// get solid ones.
		box.isTrigger = trigger;
		return box;
	}

	// A damageable unit as a scene holds one: a collider and SimDamagablePart; damage is live after the grace time.
	static SimDamagablePart Target(Vector3 pos, float side = 2, GlobalPilotProfile.UnitType type = GlobalPilotProfile.UnitType.GND, float size = 30)
	{
		GameObject go = Obj("Target", null, pos);
		Box(go, size);
		SimDamagablePart part = go.AddComponent<SimDamagablePart>();
		part.mySide = side;
		part.unitType = type;
		// Activated only after side and type are set, so the part's start-up sees them.
		go.SetActive(true);
		return part;
	}

	static void Live()
	{
		// The extra 0.1 s keeps the run past the grace boundary however the fixed steps round.
		Host.Run(Global.spawnGraceDamageTime + 0.1f);
	}

	static List<string> Errors()
	{
		List<string> errors = new List<string>();
		// Only Error and Exception entries are collected, from the moment of this call onward;
		// plain logs and warnings pass by.
		Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(text); };
		return errors;
	}

	static GameObject BulletPrefab()
	{
		GameObject bullet = Host.NewPrefab("Bullet");
		Body(bullet, Vector3.zero, true);
		Box(bullet, 0.5f, true);
		SimBullet sb = bullet.AddComponent<SimBullet>();
		sb.isExplosive = true;
		sb.splashExplosive = Host.NewPrefab("Splash");
		// The 10 damage per hit is what HeldFire's health arithmetic counts on.
		sb.damage = 10;
		sb.recoil_Force = 1000;
		return bullet;
	}

	[Fact]
	public void HeldFireShootsBulletsAtAircraftSpeedIntoTheTargetAhead()
	{
		Host.Reset();
		SimDamagablePart ahead = Target(new Vector3(0, 0, 600));
		SimDamagablePart beside = Target(new Vector3(200, 0, 600));
		Live();
		GameObject player = Obj("Player");
		player.tag = "Player";
		Rigidbody rig = Body(player, new Vector3(0, 0, 200));
		// The mass sets how much each recoil impulse of 1000 slows the body.
		rig.mass = 5000;
		GameObject wm = Obj("Weapons", player.transform);
		GameObject group = Obj("Guns", wm.transform);
		GameObject gun = Obj("Gun", group.transform);
		SimMachineGun mg = gun.AddComponent<SimMachineGun>();
		mg.goBullet = BulletPrefab();
		mg.goBullet.SetActive(false);   // an inactive bullet prefab, activated when fired
		mg.bulletOutAtMuzzle = false;
		mg.aircraftRig = rig;
		mg.collidersToIgnore = new Collider[] { Box(player, 60) };   // bullets pass their own aircraft
		MultipleGunShootManager guns = group.AddComponent<MultipleGunShootManager>();
		guns.Weapons = new[] { gun };
		guns.fullLoad = 20;
		guns.fireRatePerMinute = 600;
		guns.weaponDesc = "MG";
		guns.continous_sound = true;
		AudioSource sound = group.AddComponent<AudioSource>();
		WeaponsManager manager = wm.AddComponent<WeaponsManager>();
		manager.Weapons = new[] { group };
		manager.Gunsights = new GameObject[0];
		manager.AIGunnersToDisable = new AIGunner[0];
		manager.tapFires = new GameObject[0];
		player.SetActive(true);

		// A hold on "tapFire" keeps the group firing until the matching TouchRelease.
		wm.SendMessage("TouchHold", "tapFire");
		Host.Run(0.5f);
		Assert.False(sound.mute);   // the looping gun sound is heard while firing
		wm.SendMessage("TouchRelease", "tapFire");
		int left = guns.count;
		// 600 a minute is 10 a second. From a load of 20 that leaves about 15; the range allows
		// one round either way for step timing.
		Assert.InRange(left, 14, 16); // about 5 rounds in 0.5 s at 600 a minute
		Assert.True(rig.velocity.z < 200f); // recoil pushed the aircraft back

		// The bullet with the lowest z has travelled least, so it is one still in flight near the
		// gun.
		SimBullet b = Object.FindObjectsOfType<SimBullet>().OrderBy(x => x.transform.position.z).First();
		float z = b.transform.position.z;
		Host.Step();
		// Speed is the displacement over one fixed step divided by its length: the bullet's own
		// 820 on top of the aircraft's 200.
		Assert.Equal(820f + 200f, (b.transform.position.z - z) / Time.fixedDeltaTime, 0);

		Host.Run(1f);
		Assert.Equal(left, guns.count);   // released: no more shots
		Assert.True(sound.mute);
		// Every fired round hit the target dead ahead for 10. With 15 rounds left, 5 hits leave
		// 100 − 50 = 50.
		Assert.Equal(100f - 10f * (20 - left), ahead.health);
		// The target 200 m to the side at the same range is untouched, so the rounds flew
		// straight.
		Assert.Equal(100f, beside.health);
	}

	[Fact]
	public void EmptyGunFiresNothing()
	{
		Host.Reset();
		GameObject group = Obj("Guns");
		GameObject gun = Obj("Gun", group.transform);
		SimMachineGun mg = gun.AddComponent<SimMachineGun>();
		mg.goBullet = BulletPrefab();
		mg.bulletOutAtMuzzle = false;
		mg.collidersToIgnore = new Collider[0];
		MultipleGunShootManager guns = group.AddComponent<MultipleGunShootManager>();
		guns.Weapons = new[] { gun };
		guns.fullLoad = 2;
		guns.fireRatePerMinute = 6000;
		group.SetActive(true);
		// At 6000 a minute (100 a second), two steps between pulls give the gun time to fire
		// again. Only the 2 loaded rounds may leave, so the count stops at 0 and exactly two
		// bullets exist.
		for (int i = 0; i < 10; i++) { group.SendMessage("Trigger"); Host.Step(); Host.Step(); }
		Assert.Equal(0, guns.count);
		Assert.Equal(2, Object.FindObjectsOfType<SimBullet>().Length);
	}

	[Fact]
	public void ManagerWithoutWeaponsHidesItsFireButtons()
	{
		Host.Reset();
		// Collected before activation so errors from the manager's start-up with an empty weapon
		// list are caught.
		List<string> errors = Errors();
		GameObject player = Obj("Player");
		player.tag = "Player";
		GameObject wm = Obj("Weapons", player.transform);
		GameObject tap = new GameObject("tapFire");
		WeaponsManager manager = wm.AddComponent<WeaponsManager>();
		manager.Weapons = new GameObject[0];
		manager.Gunsights = new GameObject[0];
		manager.tapFires = new[] { tap };
		manager.uiDisplayWeapon = new GameObject("label").AddComponent<TextMesh>();
		player.SetActive(true);
		// With no weapons, the fire button and the weapon label are both hidden.
		Assert.False(tap.activeSelf);
		Assert.False(manager.uiDisplayWeapon.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	static SimHeatSeekMissile Missile()
	{
		GameObject go = Obj("Missile");
		Body(go, new Vector3(0, 0, 300));
		Box(go, 1, true);
		SimHeatSeekMissile m = go.AddComponent<SimHeatSeekMissile>();
		m.tLooker = Obj("Looker", go.transform).transform;
		m.trailRender = Obj("Trail", go.transform);
		m.Explosion_prefab = Host.NewPrefab("Boom");
		// No motor force, so the missile keeps its 300 m/s launch speed. Tracking begins 0.2 s
		// after firing.
		m.rocketMotorForce = 0;
		m.trackDelay = 0.2f;
		go.SetActive(true);
		return m;
	}

	[Fact]
	public void MissileTracksTargetInItsSeekerViewAndHitsIt()
	{
		Host.Reset();
		float mal = Global.SemiActiveRadarMissileMalRatio;
		// The shared ratio is forced for these tests and put back in finally, so the value does
		// not carry into later tests.
		Global.SemiActiveRadarMissileMalRatio = -1;
		try
		{
			// 40 m aside at 900 m ahead is about 2.5 degrees off the nose, well inside the seeker
			// cone.
			SimDamagablePart target = Target(new Vector3(40, 0, 900));
			Live();
			SimHeatSeekMissile m = Missile();
			m.SendMessage("SetHeatSeekTarget", target.transform);
			m.SendMessage("Fire");
			Host.Run(1f);
			Vector3 toTarget = (target.transform.position - m.transform.position).normalized;
			// After one second the nose points within 1 degree of the line to the target.
			Assert.True(Vector3.Angle(m.transform.forward, toTarget) < 1f);
			Host.Run(3f);
			Assert.True(target.isDestroyed);
			// On impact the missile destroys itself; a destroyed engine object compares equal to
			// null.
			Assert.True(m == null);
		}
		finally { Global.SemiActiveRadarMissileMalRatio = mal; }
	}

	[Fact]
	public void MissileDropsTargetOutsideItsSeekerView()
	{
		Host.Reset();
		float mal = Global.SemiActiveRadarMissileMalRatio;
		Global.SemiActiveRadarMissileMalRatio = -1;
		try
		{
			// behind and to the left, and above ahead: both outside the 25-degree cone
			foreach (Vector3 pos in new[] { new Vector3(-800, 0, -800), new Vector3(0, 600, 600) })
			{
				GameObject target = Obj("Target", null, pos);
				target.SetActive(true);
				SimHeatSeekMissile m = Missile();
				m.SendMessage("SetHeatSeekTarget", target.transform);
				m.SendMessage("Fire");
				Host.Run(0.5f);
				// The target is dropped at once and the missile keeps flying straight ahead, its
				// heading within 0.1 degree of the launch direction.
				Assert.Null(m.myTarget);
				Assert.True(Vector3.Angle(m.transform.forward, Vector3.forward) < 0.1f);
			}
		}
		finally { Global.SemiActiveRadarMissileMalRatio = mal; }
	}

	[Fact]
	public void HitsBelowArmourThresholdOrFromOwnSideDoNoDamageAndLowHealthDownsThePlane()
	{
		Host.Reset();
		// An AMOR1 ground unit on side 2; its armour threshold is 50, per the comment below.
		SimDamagablePart tank = Target(Vector3.zero, 2, GlobalPilotProfile.UnitType.AMOR1);
		GameObject plane = Obj("Plane", null, new Vector3(500, 0, 0));
		SimDamagablePart part = plane.AddComponent<SimDamagablePart>();
		part.mySide = 2;
		part.unitType = GlobalPilotProfile.UnitType.AIR;
		part.Explosion_prefab = Host.NewPrefab("Explosion");
		SimPlaneDamage pd = plane.AddComponent<SimPlaneDamage>();
		pd.simDamagable = part;
		pd.smokeFlames = pd.LeftWings = pd.RightWings = pd.Engines = pd.Elevators = new GameObject[0];
		pd.leftWingRenders = pd.rightWingRenders = pd.rearFuseRenders = new GameObject[0];
		plane.SetActive(true);
		Live();

		tank.SendMessage("Damage", new Vector2(40, 1));   // below AMOR1's 50
		tank.SendMessage("Damage", new Vector2(500, 2));  // own side
		Host.Run(0.2f);
		// Neither hit counted: one was under the threshold and the other came from the unit's own
		// side.
		Assert.Equal(100f, tank.health);
		tank.SendMessage("Damage", new Vector2(60, 1));
		Host.Run(0.2f);
		// A hit at or above the threshold applies in full: 100 − 60 = 40.
		Assert.Equal(40f, tank.health);

		plane.SendMessage("Damage", new Vector2(50, 1));
		Host.Run(1f);
		// At 50 % health the plane is not yet downed.
		Assert.Equal("Plane", plane.name);
		plane.SendMessage("Damage", new Vector2(30, 1));   // 20 % is under the plane's 30 %
		Host.Run(1f);
		Assert.Equal("Plane_Downed", plane.name);
		// Downing also spawned the part's explosion prefab.
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Explosion"));
	}

	[Fact]
	public void CrashDamagesTheUnitItHitsOnce()
	{
		Host.Reset();
		int side = Global.playerSide;
		// Restored before the assertion so a failing check does not leave the shared side changed.
		Global.playerSide = 1;
		SimDamagablePart unit = Target(Vector3.zero);
		unit.health_total = 1000;
		unit.gameObject.layer = 8;
		Live();
		GameObject plane = Obj("Plane", null, new Vector3(0, 0, -30));
		plane.layer = 9;
		// The plane starts 30 m behind the unit at 60 m/s. Its front reaches the unit's 15 m
		// half-box after roughly 0.2 s, inside the 0.5 s run.
		Body(plane, new Vector3(0, 0, 60));
		Box(plane, 4);
		plane.AddComponent<SimDamagablePart>();
		plane.SetActive(true);
		Host.Run(0.5f);
		Global.playerSide = side;
		// A single deduction of 100 × 60 × 0.02 = 120, leaving 880, even though the bodies stay in
		// contact afterwards.
		Assert.Equal(1000f - 100f * 60f * 0.02f, unit.health, 1);
	}

	/// <summary>
	/// Counts the kills credited for one destroyed unit of the given type. The local player is on
	/// side 1, the unit on side 2, and the player is named as last attacker before a 1000-point
	/// hit. The counters are static, so the change is measured from the value read before the hit.
	/// </summary>
	static int KillsFor(GlobalPilotProfile.UnitType type, System.Func<int> count)
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		PhotonNetwork.offlineMode = true;
		// Side 1 differs from the unit's side 2, so the hit counts as enemy fire.
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "mySide", 1 } });
		GameObject env = Obj("FlightEnv");
		env.tag = "FlightEnvironment";
		// The room manager on a FlightEnvironment-tagged object is what the kill credit goes
		// through.
		env.AddComponent<RoomManagerNET>();
		env.SetActive(true);
		SimDamagablePart unit = Target(Vector3.zero, 2, type);
		Live();
		int before = count();
		unit.SendMessage("SetLastDamageByPlayer", PhotonNetwork.player);
		unit.SendMessage("Damage", new Vector2(1000, 1));
		Host.Run(0.5f);
		Assert.True(unit.isDestroyed);
		return count() - before;
	}

	[Fact]
	public void DestroyedUnitCreditsItsLastAttackerByType()
	{
		Assert.Equal(1, KillsFor(GlobalPilotProfile.UnitType.AIR, () => GlobalGameSession.my_Air_kills));
		Assert.Equal(1, KillsFor(GlobalPilotProfile.UnitType.NAVAL, () => GlobalGameSession.my_Naval_kills));
	}

	[Fact]
	public void HeaviestArmourKillIsCreditedAsGround()
	{
		// The heaviest armour class goes to the ground counter, not a separate one.
		Assert.Equal(1, KillsFor(GlobalPilotProfile.UnitType.AMOR4, () => GlobalGameSession.my_Ground_kills));
	}

	[Fact]
	public void EjectedSeatLeavesWithAircraftSpeedSeparatesAndOpensTheChute()
	{
		Host.Reset();
		GameObject sea = Obj("Sea");
		sea.tag = "SeaLevel";
		GameObject plane = Obj("Plane", null, new Vector3(0, 1000, 0));
		// A kinematic plane 1000 m up moving forward at 150 m/s.
		Rigidbody rig = Body(plane, new Vector3(0, 0, 150), true);
		GameObject mount = Obj("SeatMount", plane.transform);
		EjectionSeatManager esm = mount.AddComponent<EjectionSeatManager>();
		esm.isAI = true;
		esm.platformRigid = rig;
		esm.gos_to_disable = new GameObject[0];
		esm.gos_to_enable = new GameObject[0];
		GameObject seatPrefab = Host.NewPrefab("EjectSeat");
		EjectionPilotController pilot = seatPrefab.AddComponent<EjectionPilotController>();
		pilot.isAI = true;
		pilot.downedPilotPrefabName = "";
		pilot.tCG = Obj("CG", seatPrefab.transform).transform;
		pilot.goSeat = Obj("Seat", seatPrefab.transform);
		pilot.go_2_ChuteOpen = Obj("Chute", seatPrefab.transform);
		esm.prefab_ejection_seat = seatPrefab;
		SimAircraftControl control = Obj("Control").AddComponent<SimAircraftControl>();
		control.inputThrottle = 0.8f;
		esm.aircraftControl = control;
		plane.SetActive(true);
		sea.SetActive(true);

		mount.SendMessage("EjectNow");
		Assert.False(control.enablePilotInput || control.enableThrottleInput);   // cut when the eject is pressed
		// After 1.1 s the seat exists under the mount and carries a copy of the aircraft's
		// velocity; the aircraft is renamed as downed.
		Host.Run(1.1f);
		EjectionPilotController flying = mount.GetComponentInChildren<EjectionPilotController>();
		Assert.Equal(new Vector3(0, 0, 150), flying.velocity);
		Assert.Equal("Plane_Downed", plane.name);
		Host.Run(0.8f);
		Rigidbody body = flying.GetComponent<Rigidbody>();
		// 0.8 s later the seat has left the aircraft's hierarchy, and its body is moving on from
		// the aircraft's speed.
		Assert.Null(flying.transform.parent);
		Assert.True(body.velocity.z > 140f && body.velocity.y > 10f);   // aircraft speed plus the seat rocket
		Host.Run(0.5f);
		// After a further 0.5 s the seat separates from the pilot, and the body mass is 90.
		Assert.Null(flying.goSeat.transform.parent);
		Assert.Equal(90f, body.mass);
		Host.Run(3.1f);
		// After 3.1 s more the chute is open, with drag 1. The aircraft's throttle was also cut to
		// 0.
		Assert.True(flying.go_2_ChuteOpen.activeSelf);
		Assert.Equal(1f, body.drag);
		Assert.Equal(0f, control.inputThrottle);
	}

	[Fact]
	public void BombLeavesTheRackFallsAndDamagesOnlyUnitsInsideItsBlastRadius()
	{
		Host.Reset();
		GameObject ground = Obj("Terrain", null, new Vector3(0, -1, 0));
		ground.layer = 8;
		// A 4000 m slab with its top at y = 0 for the bomb to strike.
		ground.AddComponent<BoxCollider>().size = new Vector3(4000, 2, 4000);
		ground.SetActive(true);
		// Centred 15 m up so each 30 m box rests on the ground: one 40 m and one 160 m from the
		// drop point.
		SimDamagablePart near = Target(new Vector3(40, 15, 0));
		SimDamagablePart far = Target(new Vector3(160, 15, 0));
		Live();
		GameObject plane = Obj("Plane", null, new Vector3(0, 100, 0));
		Rigidbody rig = Body(plane, Vector3.zero, true);
		GameObject rack = Obj("Rack", plane.transform);
		GameObject bomb = Obj("Bomb", rack.transform);
		// Added directly, not through Body, so the bomb keeps gravity.
		Rigidbody brb = bomb.AddComponent<Rigidbody>();
		Box(bomb, 1, true);
		// The joint to the kinematic plane holds the bomb until the rack releases it.
		bomb.AddComponent<FixedJoint>().connectedBody = rig;
		SimBomb sb = bomb.AddComponent<SimBomb>();
		sb.Explosion_prefab = Host.NewPrefab("BombBlast");
		WeaponDrop drop = rack.AddComponent<WeaponDrop>();
		drop.loads = new[] { bomb };
		drop.dropRate = 10;
		plane.SetActive(true);

		Host.Run(1f);
		// After one second it still hangs at the plane's height of 100.
		Assert.Equal(100f, bomb.transform.position.y, 1);   // hangs on its joint
		rack.SendMessage("Trigger");
		// One trigger releases one bomb straight away.
		Assert.Equal(drop.fullLoad - 1, drop.count);
		// A free fall of 100 m takes about √(200 / 9.81) ≈ 4.5 s, inside the 6 s run.
		Host.Run(6f);
		Assert.True(bomb == null);
		Assert.True(near.isDestroyed);
		// The unit 160 m away is outside the blast radius; the one at 40 m is destroyed.
		Assert.Equal(100f, far.health);
	}

	[Fact]
	public void FlakBurstDamagesAUnitOnceWithDistanceFalloff()
	{
		Host.Reset();
		// A small 4 m air unit 20 m from the burst, with 1000 health so the damage is measurable.
		SimDamagablePart unit = Target(new Vector3(0, 0, 20), 2, GlobalPilotProfile.UnitType.AIR, 4);
		unit.health_total = 1000;
		Live();
		GameObject flak = Obj("Flak");
		SimBulletFlak burst = flak.AddComponent<SimBulletFlak>();
		burst.flakExplosion = Host.NewPrefab("FlakBurst");
		flak.SetActive(true);
		// The flak bursts once its 1 s timer runs out.
		flak.SendMessage("SetTimer", 1f);
		Host.Run(1.5f);
		// A single hit of 300 reduced by the 20 m distance: 1000 − 280 = 720.
		Assert.Equal(1000f - (300f - 20f), unit.health, 1);
	}

	/// <summary>
	/// Builds a plane with the gun aim at 750 m and one gun 3 m to the right, using the given
	/// static convergence distance. One step lets the component place the aim, scale the sight and
	/// turn the gun. The static is then set back to 750 so only this build sees the chosen value.
	/// </summary>
	static Transform Convergence(float distance, out Transform sight, out SimMachineGun gun)
	{
		SimGunConvergence.convergenceDistance_m = distance;
		GameObject plane = Obj("Plane");
		Transform aim = Obj("GunAim", plane.transform, new Vector3(0, 0, 750)).transform;
		sight = Obj("Sight", plane.transform).transform;
		gun = Obj("Gun", plane.transform, new Vector3(3, 0, 0)).AddComponent<SimMachineGun>();
		gun.goBullet = BulletPrefab();
		SimGunConvergence conv = plane.AddComponent<SimGunConvergence>();
		conv.tGunAim = aim;
		conv.tOpticalGunSight = sight;
		conv.simGuns = new[] { gun };
		conv.gunsightRadar = plane.AddComponent<SimRadar>();
		plane.SetActive(true);
		Host.Step();
		SimGunConvergence.convergenceDistance_m = 750;
		return aim;
	}

	[Fact]
	public void ConvergenceAimsTheGunsAtTheSetDistanceAndScalesTheSight()
	{
		Host.Reset();
		Transform sight; SimMachineGun gun;
		Transform aim = Convergence(500, out sight, out gun);
		Assert.Equal(500f, aim.localPosition.z);
		// The sight scales by the set distance over 750: 500 / 750 ≈ 0.667.
		Assert.Equal(500f / 750f, sight.localScale.x, 4);
		// The gun is toed in by about atan(3 / 500) ≈ 0.34 degrees, so it points at the aim point.
		Assert.True(Vector3.Angle(gun.transform.forward, aim.position - gun.transform.position) < 0.01f);
	}

	[Fact]
	public void PastTheParallelLimitGunsStayParallelAndTheSightScalesToThousandMetres()
	{
		Host.Reset();
		Transform sight; SimMachineGun gun;
		Transform aim = Convergence(2000, out sight, out gun);
		// A requested 2000 is capped at 1000. The sight scales to 1000 / 750 ≈ 1.333, and the gun
		// stays exactly parallel.
		Assert.Equal(1000f, aim.localPosition.z);
		Assert.Equal(1000f / 750f, sight.localScale.x, 4);
		Assert.Equal(Vector3.forward, gun.transform.forward);
	}

	[Fact]
	public void RocketFliesAtLauncherSpeedPlusItsOwnAndBlastsTheTargetAhead()
	{
		Host.Reset();
		SimDamagablePart target = Target(new Vector3(0, 0, 400), 2, GlobalPilotProfile.UnitType.AIR);
		Live();
		GameObject rocket = Host.NewPrefab("Rocket");
		Body(rocket, Vector3.zero);
		Box(rocket, 1, true);
		rocket.AddComponent<SimRocket>().ExplosionPrefab = Host.NewPrefab("RocketBlast");
		GameObject plane = Obj("Plane");
		SimRocketLauncher launcher = plane.AddComponent<SimRocketLauncher>();
		launcher.goRocket = rocket;
		// With no launch force, the rocket's speed is its own 340 plus the launcher's 100.
		launcher.launchForce = 0;
		launcher.collidersToIgnore = new Collider[0];
		launcher.aircraftRig = Body(plane, new Vector3(0, 0, 100), true);
		plane.SetActive(true);
		Host.Step();

		launcher.FireWithTarget(target.transform);
		launcher.FireWithTarget(target.transform);   // still reloading
		// The prefab itself is filtered out, leaving only launched rockets.
		SimRocket[] flying = Object.FindObjectsOfType<SimRocket>().Where(r => r.gameObject != rocket).ToArray();
		Assert.Single(flying);
		Host.Step();
		// The rocket's displacement over one step is (340 + 100) × fixedDeltaTime.
		Assert.Equal((340f + 100f) * Time.fixedDeltaTime, flying[0].transform.position.z, 2);
		Host.Run(1.5f);
		// At 440 m/s the target 400 m ahead is reached in about 0.9 s; its blast did 32 damage.
		Assert.Equal(100f - 32f, target.health);
	}
}
