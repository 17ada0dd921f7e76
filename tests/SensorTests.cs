/*
 * Builds small scenes of sensors and aircraft parts from bare GameObjects and checks what they
 * compute after simulated time runs. Target places a box collider on a layer, and SeaAndGround
 * lays a sea marker and a flat ground slab. Aircraft and Controls give a level-flying body and its
 * control inputs, Radar sets a layer mask and range, and Tracker assembles an AI fighter from
 * these. Scenes are built inactive and switched on once wired, and Probe records which game
 * messages a weapon or target receives.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Radar, sights, bombsight, terrain-following radar, AI gunner and aircraft parts.
public class SensorTests
{
	// What a weapon or a target hears: the messages the game sends it.
	public class Probe : MonoBehaviour
	{
		/// <summary>
		/// Each handled message appends one name, so a test can check both order and repeats.
		/// </summary>
		public List<string> got = new List<string>();
		void Trigger() { got.Add("Trigger"); }
		void Fire() { got.Add("Fire"); }
		void RWR_Vector_LOCK(Vector3 from) { got.Add("LOCK"); }
		void OnDefendCompleted() { got.Add("Defended"); }
	}

	internal static GameObject Child(GameObject parent, string name, Vector3 localPos = default(Vector3))
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		// localPos defaults to zero, which places the child on its parent.
		go.transform.localPosition = localPos;
		return go;
	}

	// A body with a box collider on a layer (an aircraft, ship or ground target).
	internal static Transform Target(string name, Vector3 pos, int layer, Vector3 size = default(Vector3))
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = pos;
		// A size left at the default zero vector becomes a 1 m cube.
		go.AddComponent<BoxCollider>().size = size == default(Vector3) ? Vector3.one : size;
		return go.transform;
	}

	// Sea level at y = 0 and flat ground (layer 4) whose top is at y = 0.
	internal static void SeaAndGround()
	{
		new GameObject("SeaLevel").tag = "SeaLevel";
		// The slab is centred 5 m down and is 10 m tall, so its top lies at y = 0. It spans 20 km
		// each way from the origin.
		Target("Ground", new Vector3(0f, -5f, 0f), 4, new Vector3(40000f, 10f, 40000f));
	}

	// An aircraft body flying level along +z at speed: Rigidbody and SimAircraft, built inactive.
	internal static SimAircraft Aircraft(GameObject go, Vector3 pos, float speed)
	{
		go.transform.position = pos;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		// Gravity is off, so the body keeps its height and its +z velocity unless something else
		// acts on it.
		rb.useGravity = false;
		rb.velocity = new Vector3(0f, 0f, speed);
		SimAircraft acf = go.AddComponent<SimAircraft>();
		acf.myRigid = rb;
		return acf;
	}

	static SimRadar Radar(GameObject go, int layer, float range = 5000f)
	{
		SimRadar radar = go.AddComponent<SimRadar>();
		// The mask holds the single bit for the layer; for example, layer 13 gives 8192.
		radar.targetLayer.value = 1 << layer;
		radar.radarRange = range;
		return radar;
	}

	[Fact]
	public void RadarListsTargetsOnItsLayerInRangeNearestFirstAndGunGroupArmsItsTurret()
	{
		Host.Reset();
		GameObject ship = new GameObject("Ship");
		ship.SetActive(false);
		ship.layer = 13;
		ship.AddComponent<BoxCollider>();
		SimRadar radar = Radar(ship, 13);
		GunGroupManager guns = Child(ship, "Guns").AddComponent<GunGroupManager>();
		guns.simRadar = radar;
		guns.gunGroup360 = Child(guns.gameObject, "Guns360");
		GunTurretAIController turret = Child(guns.gunGroup360, "Turret").AddComponent<GunTurretAIController>();
		turret.platformYaw = Child(turret.gameObject, "Yaw").transform;
		turret.platformPitch = Child(turret.platformYaw.gameObject, "Pitch").transform;
		// The ship is at the origin. Near is at 1000 m and Far at 3000 m. The layer 12 target at
		// 500 m is left out by the mask, and the one at 6000 m lies past the 5000 m default range.
		Transform far = Target("Far", new Vector3(0f, 0f, 3000f), 13);
		Transform near = Target("Near", new Vector3(1000f, 0f, 0f), 13);
		Target("OtherLayer", new Vector3(0f, 0f, 500f), 12);
		Target("OutOfRange", new Vector3(0f, 0f, 6000f), 13);
		ship.SetActive(true);

		Host.Step();
		// The list is ordered by distance, nearest first, and each distance sits at the same index
		// as its target.
		Assert.Equal(new object[] { near, far }, radar.targetList.ToArray());
		Assert.Equal(new object[] { 1000f, 3000f }, radar.targetDist.ToArray());
		Assert.Equal(2, radar.targetListCount);
		Assert.Same(near, radar.closestTarget);
		// RadarUpdate handed both lists on: the turret picked one and knows its distance
		Assert.Contains(turret.myTarget, new[] { near, far });
		// The turret's distance is checked to one decimal against the straight-line distance from
		// the ship.
		Assert.Equal(Vector3.Distance(ship.transform.position, turret.myTarget.position), turret.myTargetDistance, 1);
	}

	// A target beyond the turret's yaw limits is let go, so one that it can reach is taken up.
	[Fact]
	public void TurretLetsGoOfATargetBeyondItsLimits()
	{
		Host.Reset();
		GameObject ship = new GameObject("Ship");
		ship.SetActive(false);
		GunGroupManager guns = Child(ship, "Guns").AddComponent<GunGroupManager>();
		guns.simRadar = Radar(ship, 13);
		guns.gunGroup360 = Child(guns.gameObject, "Guns360");
		GunTurretAIController turret = Child(guns.gunGroup360, "Turret").AddComponent<GunTurretAIController>();
		turret.platformYaw = Child(turret.gameObject, "Yaw").transform;
		turret.platformPitch = Child(turret.platformYaw.gameObject, "Pitch").transform;
		// Astern, 1000 m behind, is the only target at first. After 3 s a target appears 1000 m
		// ahead, and the turret must be on it within 20 s.
		Target("Astern", new Vector3(0f, 100f, -1000f), 13);
		ship.SetActive(true);
		Host.Run(3f);
		Transform ahead = Target("Ahead", new Vector3(0f, 100f, 1000f), 13);
		Host.Run(20f);
		Assert.Same(ahead, turret.myTarget);
	}

	[Fact]
	public void FireRadarLocksNearestTargetAheadWithinDisplayRangeAndWarnsIt()
	{
		Host.Reset();
		SeaAndGround();
		GameObject plane = new GameObject("Plane");
		plane.SetActive(false);
		SimRadar radar = Radar(plane, 13);
		FireRadarDisplay fcr = plane.AddComponent<FireRadarDisplay>();
		fcr.simRadar = radar;
		// The plane is at the origin facing +z. Behind is 400 m astern. Ahead, at about 806 m, is
		// inside the 2000 m display range, and FarAhead at 3000 m is outside it.
		fcr.displayRange = 2000f;
		plane.AddComponent<AutoLock>().fireRadar = fcr;
		plane.AddComponent<SimRWRTrans>().isPlayerRadar = true;
		Probe behind = Target("Behind", new Vector3(0f, 0f, -400f), 13).gameObject.AddComponent<Probe>();
		Probe ahead = Target("Ahead", new Vector3(100f, 0f, 800f), 13).gameObject.AddComponent<Probe>();
		Target("FarAhead", new Vector3(0f, 0f, 3000f), 13);
		plane.SetActive(true);

		Host.Run(0.3f);
		Assert.Same(ahead.transform, fcr.lockedTarget);
		// The locked target receives exactly one RWR_Vector_LOCK in 0.3 s, and the target behind
		// receives nothing.
		Assert.Equal(new[] { "LOCK" }, ahead.got);
		Assert.Empty(behind.got);

		fcr.displayRange = 500f;    // as DisplayRange steps it down
		Host.Run(0.25f);
		// About 806 m is now beyond 500 m, so the lock is gone within a quarter second.
		Assert.Null(fcr.lockedTarget);
	}

	[Fact]
	public void BombsightGivesDropDistanceAndLevelRangeToTheGroundRadarFix()
	{
		Host.Reset();
		SeaAndGround();
		// The tank is on layer 12, the layer the ground radar looks at, and stands 3000 m ahead on
		// the ground.
		Transform tank = Target("Tank", new Vector3(0f, 0.5f, 3000f), 12);
		GameObject plane = new GameObject("Bomber");
		plane.SetActive(false);
		// 100 m/s level at 490.3 m: a bomb falls for 10 s and so travels 1000 m
		SimAircraft acf = Aircraft(plane, new Vector3(0f, 490.3f, 0f), 100f);
		AI_Bombardier bombardier = plane.AddComponent<AI_Bombardier>();
		bombardier.acf = acf;
		GNDRadarDisplay gnd = plane.AddComponent<GNDRadarDisplay>();
		gnd.groundRadar = Radar(plane, 12);
		SimBombardierComputer sight = plane.AddComponent<SimBombardierComputer>();
		sight.gndRadar = gnd;
		sight.ai_bombardier = bombardier;
		sight.tTargetMarker = new GameObject("Marker").transform;
		sight.tLooker = Child(plane, "Looker").transform;
		sight.tSteeringBar = Child(plane, "SteeringBar").transform;
		sight.tRangeBar = Child(plane, "RangeBar").transform;
		sight.tRangeBar2 = Child(plane, "RangeBar2").transform;
		plane.SetActive(true);

		Host.Run(1.5f);
		Assert.Equal(tank.position, sight.tTargetMarker.position);
		Assert.Null(gnd.fixTarget);    // the computer took the fix
		Assert.Equal(1000f, bombardier.distToDrop, 0);
		// The plane moves 100 m/s along z, so after 1.5 s the level distance is about 3000 − 150 =
		// 2850 m.
		Assert.Equal(3000f - plane.transform.position.z, bombardier.targetDist2D, 1);
		// Range bar 2 turns 0.01 degree per metre of level distance, about 28.5 degrees here. The
		// first bar shows the 1000 m drop distance on the same scale, 10 degrees.
		Assert.Equal(bombardier.targetDist2D * 0.01f, sight.tRangeBar2.localEulerAngles.z, 1);
		Assert.Equal(10f, sight.tRangeBar.localEulerAngles.z, 1);
	}

	[Fact]
	public void GunsightDiamondsFollowTheRangedTargetElseTheRadarRange()
	{
		Host.Reset();
		GlobalInput.easyFlightModel = false;
		GameObject plane = new GameObject("Plane");
		plane.SetActive(false);
		SimRangeDisplay range = plane.AddComponent<SimRangeDisplay>();
		// The range radar reaches 800 m.
		range.radar = Radar(plane, 13, 800f);
		GunsightRangeProjector sight = plane.AddComponent<GunsightRangeProjector>();
		sight.rangeDisplay = range;
		sight.diamonds = new[] { Child(plane, "Diamond").transform };
		Transform bandit = Target("Bandit", new Vector3(0f, 0f, 500f), 13);
		plane.SetActive(true);

		Host.Run(0.1f);
		Assert.Same(bandit, range.tLockedTarget);
		// The diamond sits at one over the ranged distance: 1/500 = 0.002.
		Assert.Equal(1f / 500f, sight.diamonds[0].localPosition.y, 5);

		bandit.position = new Vector3(0f, 0f, 900f);    // out of radar range
		Host.Run(1f);
		Assert.Null(range.tLockedTarget);
		// With no lock it falls back to the radar range: 1/800 = 0.00125.
		Assert.Equal(1f / 800f, sight.diamonds[0].localPosition.y, 5);
	}

	[Fact]
	public void TerrainFollowingRadarGivesTheAutopilotClearanceOverTheHillAhead()
	{
		Host.Reset();
		// Offline mode is the case the engagement timing below is checked for.
		Global.playOnlineMode = false;
		SeaAndGround();
		// a 300 m ridge from 300 m to 700 m ahead
		Target("Ridge", new Vector3(0f, 150f, 500f), 8, new Vector3(4000f, 300f, 400f));
		GameObject ai = new GameObject("AI");
		GameObject plane = Child(ai, "Plane");
		plane.SetActive(false);
		// The aircraft flies level at 100 m, at 100 m/s along +z, toward the ridge.
		SimAircraft acf = Aircraft(plane, new Vector3(0f, 100f, 0f), 100f);
		SimPlaneAutoPilot ap = plane.AddComponent<SimPlaneAutoPilot>();
		ap.simAircraft = acf;
		ap.simAircraftControl = Controls(plane);
		TFR_Display tfr = plane.AddComponent<TFR_Display>();
		tfr.aircraft = acf;
		ap.TFR_Radar = tfr;
		plane.SetActive(true);

		Host.Run(1f);    // offline, the autopilot engages after 0.5 s, here at 100 m above the ground
		Assert.True(tfr.isActive);
		Assert.True(ap.TFRModeOn);
		// The altitude setting is the ridge top, 300 m, plus the radar's clearance.
		Assert.Equal(300f + tfr.clearance_AGL, ap.setASL, 1);
		Assert.True(ap.simAircraftControl.inputEle < 0f);    // pulling up
	}

	// The control inputs the autopilot and the AI write. Its Awake needs the in-flight touch HUD,
	// which these tests don't build, so it stays on an inactive object: its fields are all they use.
	internal static SimAircraftControl Controls(GameObject plane)
	{
		// The object is created inactive, so the component is added without its Awake running.
		GameObject go = Child(plane, "Controls");
		go.SetActive(false);
		return go.AddComponent<SimAircraftControl>();
	}

	[Fact]
	public void AIGunnerTurnsItsGunOntoTheNearestEnemyAndFires()
	{
		Host.Reset();
		GameObject bomber = new GameObject("Bomber");
		bomber.SetActive(false);
		AIGunner gunner = bomber.AddComponent<AIGunner>();
		gunner.targetLayer.value = 1 << 13;
		// With ignore_player set, the object tagged Player below is not to be chosen.
		gunner.ignore_player = true;
		gunner.tGun = Child(bomber, "Gun", new Vector3(0f, 2f, 0f)).transform;
		Probe gun = gunner.tGun.gameObject.AddComponent<Probe>();
		// PlayerPlane is the closest, at 200 m from the gun, but it is tagged Player. Enemy is
		// about 423 m from the gun and Remote about 2500 m.
		Target("PlayerPlane", new Vector3(0f, 0f, -200f), 13).tag = "Player";
		Transform enemy = Target("Enemy", new Vector3(300f, 300f, 0f), 13);
		Target("Remote", new Vector3(0f, 0f, 2500f), 13);
		bomber.SetActive(true);

		Host.Run(3f);
		Assert.Same(enemy, gunner.myTarget);
		// After 3 s the gun must point within fireAngle of Enemy and must have been sent Trigger
		// at least once.
		Assert.True(Vector3.Angle(gunner.tGun.forward, enemy.position - gunner.tGun.position) < gunner.fireAngle);
		Assert.Contains("Trigger", gun.got);
	}

	[Fact]
	public void PropellerSpeedGivesThePistonEngineItsRpm()
	{
		Host.Reset();
		GameObject go = new GameObject("Engine");
		go.SetActive(false);
		SimPistonEngine engine = go.AddComponent<SimPistonEngine>();
		SimPropV2 prop = go.AddComponent<SimPropV2>();
		engine.simProp = prop;
		prop.engine = engine;
		// Half throttle is set before the engine wakes.
		engine.throttle_input = 0.5f;
		go.SetActive(true);

		Host.Run(10f);
		// half throttle, 425 hp: the prop settles where power = drag, 13.2 rev/s
		Assert.InRange(engine.engineRPM, 1850f, 1930f);
		// The engine RPM is tied to the prop: gear ratio × prop revolutions per second × 60.
		Assert.Equal(engine.gearRatio * prop.propRPS * 60f, engine.engineRPM, 1);

		engine.throttle_input = 1f;
		Host.Run(10f);
		// At full throttle the engine must reach max_RPM, to the nearest whole number, within 10
		// s.
		Assert.Equal(engine.max_RPM, engine.engineRPM, 0);
	}

	[Fact]
	public void SuspensionOutputIsTheGearLegCompression()
	{
		Host.Reset();
		SeaAndGround();
		GameObject wheel = new GameObject("Wheel");
		wheel.transform.position = new Vector3(0f, 0.5f, 0f);
		SuspensionAnimator sus = wheel.AddComponent<SuspensionAnimator>();
		// With the wheel 0.5 m above the ground top, the expected output is 1 − 0.1/0.3 ≈ 0.667.
		Host.Step();
		Assert.Equal(1f - 0.1f / 0.3f, sus.suspensionOutput, 3);
		wheel.transform.position = new Vector3(0f, 2f, 0f);    // airborne: leg fully out
		Host.Step();
		Assert.Equal(0f, sus.suspensionOutput);
	}

	// An AI fighter's tracking action: the aircraft (radar, team work, autopilot) under its root.
	internal static ActionTrackTarget Tracker(string name, Vector3 pos)
	{
		GameObject root = new GameObject(name);
		// The root stays inactive until radar, team work, autopilot and weapons are all wired, and
		// then everything wakes together.
		root.SetActive(false);
		GameObject plane = Child(root, "Plane");
		SimAircraft acf = Aircraft(plane, pos, 200f);
		ActionTrackTarget track = Child(plane, "Track").AddComponent<ActionTrackTarget>();
		track.aircraft = acf;
		track.control = Controls(plane);
		track.auto = plane.AddComponent<SimPlaneAutoPilot>();
		track.auto.simAircraft = acf;
		track.auto.simAircraftControl = track.control;
		track.simRadar = Radar(plane, 13);
		// A second radar on its own child looks for friends on layer 14 within 300 m.
		track.friendlyRadar = Radar(Child(plane, "FriendRadar"), 14, 300f);
		track.aiTeamWork = plane.AddComponent<AITeamWork>();
		track.aiTeamWork.teamID = "blue";
		track.weaponGroup = Child(plane, "Weapons");
		// The Probe on the weapon group records the fire messages sent to it.
		track.weaponGroup.AddComponent<Probe>();
		root.SetActive(true);
		return track;
	}

	[Fact]
	public void TeamMateEngagingTheClosestTargetKeepsTheOtherOnItsOwn()
	{
		Host.Reset();
		// From the wingman at (−100, 1000, 0), bandit1 is about 1503 m away and bandit2 about 3002
		// m.
		Transform bandit1 = Target("Bandit1", new Vector3(0f, 1000f, 1500f), 13);
		Transform bandit2 = Target("Bandit2", new Vector3(0f, 1000f, 3000f), 13);
		AITeamWork lead = new GameObject("Lead").AddComponent<AITeamWork>();
		lead.teamID = "blue";
		lead.targetEngaging = bandit1.gameObject;
		// A red-team AITeamWork is added as well, and the blue count checked below must stay 1.
		new GameObject("Red").AddComponent<AITeamWork>().teamID = "red";
		ActionTrackTarget wing = Tracker("Wing", new Vector3(-100f, 1000f, 0f));
		// The wingman starts on bandit2.
		wing.myTarget = bandit2;

		Host.Step();    // the radars scan: bandit1 is the wingman's closest
		Assert.Equal(1, wing.aiTeamWork.teamMateCount);
		Assert.Same(bandit2, wing.myTarget);    // the lead has bandit1

		lead.targetEngaging = null;
		// Within 1.1 s of the lead letting go, the wingman must take the closer bandit and record
		// it as its own engaged target.
		Host.Run(1.1f);
		Assert.Same(bandit1, wing.myTarget);    // nobody has it now
		Assert.Same(bandit1.gameObject, wing.aiTeamWork.targetEngaging);
	}
}
