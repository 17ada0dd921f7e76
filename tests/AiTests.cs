/*
 * Drives the game's AI components through simulated time and checks what they leave behind:
 * autopilot settings, control inputs, which child actions are active, and the messages that Probe
 * components record. Each test resets the host and builds a small object tree while it is
 * inactive. It then wires the component references by hand and only then activates the root, so
 * the components wake with their fields already set. Enemy targets go on layer 13, friends on 14
 * and ground marks on 12, and each radar or gunner gets a mask for the layer it should see. The
 * run lengths are picked to cross the components' periodic checks.
 */
using UnityEngine;
using Xunit;
using static SensorTests;

// AI pilots, formations, bombers, AI gunners and ships. The aircraft here have no
// airfoils: the tests move the bodies and read what the AI sets on the autopilot and controls.
public class AiTests
{
	// An AI aircraft: root > "Plane" (Rigidbody, SimAircraft, SimPlaneAutoPilot, radar on layer 13).
	static SimPlaneAutoPilot AiPlane(string name, Vector3 pos, Vector3 velocity)
	{
		GameObject root = new GameObject(name);
		// Kept inactive so that this helper and its caller can add and wire components before any
		// of them wake; the caller activates the root.
		root.SetActive(false);
		GameObject plane = Child(root, "Plane");
		SimAircraft acf = Aircraft(plane, pos, 0f);
		// The starting velocity goes on the rigidbody before the autopilot is attached, so the
		// first frame already flies at that speed.
		acf.myRigid.velocity = velocity;
		SimPlaneAutoPilot ap = plane.AddComponent<SimPlaneAutoPilot>();
		ap.simAircraft = acf;
		ap.simAircraftControl = Controls(plane);
		SimRadar radar = plane.AddComponent<SimRadar>();
		// A mask of 1 << 13 selects layer 13 alone, the layer the tests give to enemy targets.
		radar.targetLayer.value = 1 << 13;
		return ap;
	}

	/// <summary>
	/// Makes an inactive child for one of a controller's actions; the tests tell which action is
	/// running by reading these objects' activeSelf flags.
	/// </summary>
	static GameObject Action(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.SetActive(false);
		return go;
	}

	[Fact]
	public void PilotClimbsThenPatrolsAttacksWhatTheRadarSeesAndDefendsOnALaunch()
	{
		Host.Reset();
		SeaAndGround();
		SimPlaneAutoPilot ap = AiPlane("AI", new Vector3(0f, 500f, 0f), new Vector3(0f, 10f, 150f));
		GameObject plane = ap.gameObject;
		AIPlane pilot = plane.AddComponent<AIPlane>();
		pilot.radar = plane.GetComponent<SimRadar>();
		// These are indices into brain.pilotActions in the order it is filled below; -1 matches no
		// element, and the plane starts airborne at 500 m.
		pilot.takeOffAction = -1;
		pilot.climbAction = 0;
		pilot.patrolAction = 1;
		pilot.attackAction = 2;
		pilot.defendAction = 3;
		GameObject brainGo = Child(plane, "Brain");
		ActionController brain = pilot.brain = brainGo.AddComponent<ActionController>();
		GameObject climbGo = Action(brainGo, "Climb");
		ActionClimb climb = climbGo.AddComponent<ActionClimb>();
		climb.aircraft = ap.simAircraft;
		climb.control = ap.simAircraftControl;
		climb.auto = ap;
		brain.pilotActions = new[] { climbGo, Action(brainGo, "Patrol"), Action(brainGo, "Attack"), Action(brainGo, "Defend") };
		// Activating the root wakes the pilot, its brain and the climb action together, with every
		// reference already set.
		plane.transform.parent.gameObject.SetActive(true);

		Host.Run(0.2f);
		// Climbing puts the autopilot in charge at full throttle and limits the bank to 20°.
		Assert.True(ap.activate_auto_pilot);
		Assert.Equal(1f, ap.simAircraftControl.inputThrottle);
		Assert.Equal(20f, ap.maxBankAngle);
		Host.Run(0.5f);    // climbing: the climb is done
		Assert.Equal(new[] { false, true, false, false }, System.Array.ConvertAll(brain.pilotActions, g => g.activeSelf));

		// The bandit is 3000 m ahead and 100 m higher, on the radar's layer, so the radar can
		// report it.
		Target("Bandit", new Vector3(0f, 600f, 3000f), 13);
		Host.Run(1.5f);    // the pilot's 2 s check finds the radar's target
		Assert.Equal(new[] { false, false, true, false }, System.Array.ConvertAll(brain.pilotActions, g => g.activeSelf));

		plane.BroadcastMessage("RWR_Vector_LAUNCH", Vector3.zero);    // as an enemy's SimRWRTrans warns
		// A single step is enough here: the warning switches to defend without waiting for the
		// periodic check.
		Host.Step();
		Assert.Equal(new[] { false, false, false, true }, System.Array.ConvertAll(brain.pilotActions, g => g.activeSelf));
	}

	[Fact]
	public void TrackingChasesTheRadarTargetAndFiresOnlyWhenAlignedInRangeAndNoFriendAhead()
	{
		Host.Reset();
		ActionTrackTarget track = Tracker("AI", new Vector3(0f, 1000f, 0f));
		Probe guns = track.weaponGroup.GetComponent<Probe>();
		Transform bandit = Target("Bandit", new Vector3(0f, 1000f, 800f), 13);
		Host.Run(0.2f);
		// At 800 m straight ahead the target is both aligned and in range, so the guns get
		// Trigger.
		Assert.Same(bandit, track.myTarget);
		Assert.Contains("Trigger", guns.got);

		bandit.position = new Vector3(300f, 1100f, 800f);    // up and to the right
		guns.got.Clear();
		Host.Run(0.2f);
		// With the target now off the nose, the steering inputs take opposite signs (positive
		// aileron, negative elevator), and the misalignment keeps the guns silent.
		Assert.True(track.control.inputAil > 0f);
		Assert.True(track.control.inputEle < 0f);
		Assert.Empty(guns.got);

		bandit.position = new Vector3(0f, 1000f, 800f);
		// The friend sits on layer 14, 200 m ahead on the line to the bandit.
		Target("Friend", new Vector3(0f, 1000f, 200f), 14);
		Host.Run(1.1f);    // the friendly radar sees a friend close by
		// The shots from before the friend was seen are cleared, so only the next 0.2 s count.
		guns.got.Clear();
		Host.Run(0.2f);
		Assert.Empty(guns.got);
	}

	[Fact]
	public void MissileGoesAtATargetInRangeAndNoMoreAfterTheLast()
	{
		Host.Reset();
		ActionTrackTarget track = Tracker("AI", new Vector3(0f, 1000f, 0f));
		// At 1500 m the bandit is beyond the guns' 1000 m firing range.
		Transform bandit = Target("Bandit", new Vector3(0f, 1000f, 1500f), 13);
		Rigidbody rb = bandit.gameObject.AddComponent<Rigidbody>();
		rb.useGravity = false;
		rb.velocity = new Vector3(0f, 0f, 200f);    // flying away as fast as we chase
		GameObject go = Child(track.gameObject, "Missiles");
		go.SetActive(false);
		ActionFireMissile missiles = go.AddComponent<ActionFireMissile>();
		missiles.actionTrackTarget = track;
		Probe pod = Child(go, "Pod").AddComponent<Probe>();
		missiles.weaponPods = new[] { pod.gameObject };
		// A pod is fired at most every 2 s. After the single pod has fired, no further Fire
		// arrives in the next 5 s.
		missiles.fireRateInSecond = 2f;
		go.SetActive(true);

		Host.Run(1.1f);
		Assert.Equal(new[] { "Fire" }, pod.got);
		Host.Run(5f);
		Assert.Equal(new[] { "Fire" }, pod.got);    // one pod, one missile
		Assert.Equal(1000f, track.firingRange);    // the guns' own range is back
	}

	[Fact]
	public void WingmenTakeFormationSlotsInTurnAndFlyToTheirSlot()
	{
		Host.Reset();
		SeaAndGround();
		GameObject lead = new GameObject("Lead");
		lead.transform.position = new Vector3(0f, 1000f, 0f);
		FormationManager formation = lead.AddComponent<FormationManager>();
		formation.teamID = "blue";
		formation.myRigid = lead.AddComponent<Rigidbody>();
		formation.myRigid.useGravity = false;
		formation.myRigid.velocity = new Vector3(0f, 0f, 200f);
		Transform slot = Child(lead, "Slot").transform;
		slot.eulerAngles = new Vector3(0f, 350f, 0f);
		// One formation slot is shared by two wingmen, so only one of them can take it.
		formation.formationPositions = new[] { slot };

		FollowFlight_AI[] follow = new FollowFlight_AI[2];
		for (int i = 0; i < 2; i++)
		{
			SimPlaneAutoPilot ap = AiPlane("Wing" + i, Vector3.zero, Vector3.zero);
			ActionManager_AI manager = ap.gameObject.AddComponent<ActionManager_AI>();
			manager.teamID = "blue";
			follow[i] = manager.followFlightAI = Child(ap.gameObject, "Follow").AddComponent<FollowFlight_AI>();
			follow[i].autoPilot = ap;
			follow[i].tAirplane = ap.transform;
			ap.transform.parent.gameObject.SetActive(true);
		}
		// Almost 5 s lets the wingmen's slot requests run in turn before the first wingman is
		// placed.
		Host.Run(4.9f);
		// the first wingman heads 10° with the slot (heading 350°) 500 m straight ahead, lower
		Transform wing = follow[0].tAirplane;
		wing.eulerAngles = new Vector3(0f, 10f, 0f);
		// Going back 500 m along the wingman's own forward puts the slot 500 m straight ahead.
		// Adding 100 m up puts the slot below the wingman.
		wing.position = slot.position + Vector3.up * 100f - wing.forward * 500f;
		Host.Run(0.3f);
		Assert.Same(slot, follow[0].tTarget);
		Assert.Null(follow[1].tTarget);    // no slot left for the second
		SimPlaneAutoPilot wingAp = follow[0].autoPilot;
		// The wanted altitude is the slot's 1000 m, not the wingman's 1100 m.
		Assert.Equal(1000f, wingAp.setASL, 0);
		// Airspeed is the lead's 200 m/s plus 0.05 per metre still to go. For a targetDist of 500
		// m that is 225 m/s.
		Assert.Equal(200f + 0.05f * follow[0].targetDist, wingAp.setAirSpeed, 0);
		// Between the wingman's 10° and the slot's 350°, so within 15° of 0°.
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(0f, wingAp.setHeadingVector.y)) < 15f);    // north, between both
	}

	[Fact]
	public void BomberFindsTheSmokeFliesTheBombRunAndReleases()
	{
		Host.Reset();
		SeaAndGround();
		// The smoke lies on layer 12, the layer the bomber's targetLayer selects, and carries the
		// tag the bomber looks for.
		Transform smoke = Target("Smoke", new Vector3(2000f, 0.5f, 4000f), 12);
		smoke.tag = "USASmoke";
		SimPlaneAutoPilot ap = AiPlane("Bomber", new Vector3(0f, 800f, 0f), new Vector3(0f, 0f, 120f));
		GameObject plane = ap.gameObject;
		AI_FixedWing_Aircraft flight = plane.AddComponent<AI_FixedWing_Aircraft>();
		flight.aircraft = ap.simAircraft;
		flight.autopilot = ap;
		Transform patrol = new GameObject("PatrolWP").transform;
		// With the plane flying along +z, this point is behind it and to its left, and 100 m
		// higher.
		patrol.position = new Vector3(-3000f, 900f, -1000f);
		flight.tTarget = patrol;
		AI_Bomber bomber = plane.AddComponent<AI_Bomber>();
		bomber.AI_aircraft = flight;
		bomber.targetLayer.value = 1 << 12;
		bomber.tWaypoint = bomber.tResumeWaypoint = patrol;
		bomber.tBombingWP = Child(plane, "BombingWP").transform;
		// The initial point is a child of the bombing waypoint: 3000 m short of it and at 800 m.
		// When the waypoint moves onto the target, the initial point moves with it.
		bomber.tBombInitialPoint = Child(bomber.tBombingWP.gameObject, "IP", new Vector3(0f, 800f, -3000f)).transform;
		EnableWhenAI_WP_reached onReach = bomber.tBombInitialPoint.gameObject.AddComponent<EnableWhenAI_WP_reached>();
		onReach.goToEnable = Child(bomber.tBombInitialPoint.gameObject, "BombRunText");
		Probe bay = Child(plane, "BombBay").AddComponent<Probe>();
		plane.transform.parent.gameObject.SetActive(true);

		Host.Run(1f);    // patrolling: the patrol point is behind, on the left
		Assert.Equal(flight.bankFactor, ap.setBankAngle);    // full bank to the left
		Assert.Equal(900f, ap.setASL, 0);
		// By 6.5 s the bomber has found the smoke, moved the bombing waypoint onto it and sent the
		// flight to the initial point, but has not yet released.
		Host.Run(5.5f);
		Assert.Same(smoke, bomber.myTarget);
		Assert.Same(bomber.tBombInitialPoint, flight.tTarget);
		Assert.Equal(smoke.position, bomber.tBombingWP.position);
		Assert.Empty(bay.got);

		// Putting the plane on the initial point stands in for flying there. Within 1.5 s the
		// reach handler enables its object and the bay gets Fire.
		plane.transform.position = bomber.tBombInitialPoint.position;    // flown there
		Host.Run(1.5f);
		Assert.True(onReach.goToEnable.activeSelf);
		Assert.Equal(new[] { "Fire" }, bay.got);
	}

	[Fact]
	public void GunGroupsSplitTheRadarTargetsAndTheFrontTurretAimsAndFires()
	{
		Host.Reset();
		GameObject ship = new GameObject("Ship");
		ship.SetActive(false);
		SimRadar radar = ship.AddComponent<SimRadar>();
		radar.targetLayer.value = 1 << 13;
		GunGroupManager groups = ship.AddComponent<GunGroupManager>();
		groups.simRadar = radar;
		GunTurretAIController[] turrets = new GunTurretAIController[2];
		for (int i = 0; i < 2; i++)
		{
			// Two gun groups: index 0 is Front and index 1 is Rear.
			GameObject group = Child(ship, i == 0 ? "Front" : "Rear");
			turrets[i] = Child(group, "Turret").AddComponent<GunTurretAIController>();
			turrets[i].platformYaw = Child(turrets[i].gameObject, "Yaw").transform;
			turrets[i].platformPitch = Child(turrets[i].platformYaw.gameObject, "Pitch").transform;
			// The Probe on each pitch platform records the Trigger the turret sends when it fires.
			turrets[i].platformPitch.gameObject.AddComponent<Probe>();
		}
		groups.gunGroup_Front = turrets[0].transform.parent.gameObject;
		groups.gunGroup_Rear = turrets[1].transform.parent.gameObject;
		turrets[1].transform.parent.localEulerAngles = new Vector3(0f, 180f, 0f);    // facing aft
		// One target is forward and to the right, the other straight astern, so each group has a
		// target on its own side to take.
		Transform ahead = Target("Ahead", new Vector3(300f, 100f, 1000f), 13);
		Transform astern = Target("Astern", new Vector3(0f, 100f, -1000f), 13);
		ship.SetActive(true);

		Host.Run(6f);
		Assert.Same(ahead, turrets[0].myTarget);
		Assert.Same(astern, turrets[1].myTarget);
		// Expected aim from the ship's origin. For 300 right, 1000 ahead and 100 up, the yaw is
		// about 16.7° and the pitch about -5.5°, which reads as 354.5° in euler angles. DeltaAngle
		// compares them across the 0/360 wrap.
		Vector3 aim = Quaternion.LookRotation(ahead.position - ship.transform.position).eulerAngles;
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(aim.y, turrets[0].platformYaw.localEulerAngles.y)) < 1f);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(aim.x, turrets[0].platformPitch.localEulerAngles.x)) < 1f);
		Assert.Contains("Trigger", turrets[0].platformPitch.GetComponent<Probe>().got);
	}

	[Fact]
	public void SamPodTurnsTowardItsGunnersTargetOnEitherSide()
	{
		Host.Reset();
		GameObject site = new GameObject("SAM");
		site.SetActive(false);
		AIGunner gunner = site.AddComponent<AIGunner>();
		gunner.targetLayer.value = 1 << 13;
		SimSAMpod_controller pod = site.AddComponent<SimSAMpod_controller>();
		pod.aiGunner = gunner;
		pod.tYaw = Child(site, "Yaw").transform;
		pod.tPitch = Child(pod.tYaw.gameObject, "Pitch").transform;
		// Empty arrays, so only the single yaw and pitch transforms turn.
		pod.tYaws = new Transform[0];
		pod.tPitchs = new Transform[0];
		pod.turnSpeed = 2f;
		Transform bandit = Target("Bandit", new Vector3(-1000f, 300f, 0f), 13);    // on the left
		site.SetActive(true);

		Host.Run(5f);
		Assert.Same(bandit, pod.myTarget);
		// A target on -x lies at a yaw of 270°.
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(270f, pod.tYaw.localEulerAngles.y)) < 5f);
		// 300 m up over 1000 m is about 16.7° above level. As a local x angle that is near 343.3°,
		// since negative x pitches the nose up.
		Assert.True(pod.tPitch.localEulerAngles.x > 340f);    // nose up
	}

	[Fact]
	public void DefenceRunsOneManoeuvreOfTheAltitudeBandAtATimeAndReportsBack()
	{
		Host.Reset();
		SeaAndGround();
		SimPlaneAutoPilot ap = AiPlane("AI", new Vector3(0f, 1000f, 0f), new Vector3(0f, 0f, 200f));
		// The Probe on the plane records what the defence sends back to its pilot.
		Probe pilot = ap.gameObject.AddComponent<Probe>();
		GameObject defendGo = Action(ap.gameObject, "Defend");
		ActionDefense defend = defendGo.AddComponent<ActionDefense>();
		defend.aircraft = ap.simAircraft;
		defend.lowALT_actions = new[] { Action(defendGo, "BreakLeft"), Action(defendGo, "BreakRight") };
		defend.midALT_actions = new[] { Action(defendGo, "Split") };
		defend.highALT_actions = new[] { Action(defendGo, "Dive") };
		ap.transform.parent.gameObject.SetActive(true);
		// One step so the plane's components are awake before the defence is switched on.
		Host.Step();

		// Each activation has to pick exactly one low-band manoeuvre. Twenty rounds give both
		// low-band choices a chance to occur.
		for (int i = 0; i < 20; i++)
		{
			defendGo.SetActive(true);    // 1000 m: a low-altitude manoeuvre
			Assert.Equal(1, System.Array.FindAll(defend.lowALT_actions, g => g.activeSelf).Length);
			// Switching off between rounds lets the next activation choose again.
			defendGo.SetActive(false);
		}
		// One report per activation: twenty rounds, twenty messages.
		Assert.Equal(20, pilot.got.Count);
	}

	[Fact]
	public void SimpleAiFlightEngineAndShip()
	{
		Host.Reset();
		SeaAndGround();
		SimPlaneAutoPilot ap = AiPlane("Simple AI", new Vector3(0f, 300f, 0f), Vector3.zero);
		GameObject root = ap.transform.parent.gameObject;
		// Adding AircraftMasterSetting to the root together with SimAircraft_AI marks both the
		// aircraft and its autopilot as AI on activation.
		root.AddComponent<AircraftMasterSetting>();
		ap.gameObject.AddComponent<SimAircraft_AI>().aircraft = ap.simAircraft;
		root.SetActive(true);
		Assert.True(ap.simAircraft.isAI);
		Assert.True(ap.isAI);
		Host.Run(0.1f);
		Assert.True(ap.simAircraft.myRigid.angularVelocity.x < 0f);    // below minAGL: nose up

		GameObject drone = new GameObject("Drone");
		drone.SetActive(false);
		Rigidbody body = drone.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.mass = 1000f;
		// With no gravity and a mass of 1000 kg, a 5000 N push for 1 s gives 5 m/s.
		drone.AddComponent<SimEngineForAI>().throttleControl = 0.5f;
		drone.SetActive(true);
		Host.Run(1f);
		Assert.Equal(5f, body.velocity.z, 1);    // 5 kN on 1 t for 1 s

		// The ship AI is run inside an offline room.
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom("sea", true, true, 4);
		GameObject ship = new GameObject("Ship");
		Rigidbody hull = ship.AddComponent<Rigidbody>();
		hull.useGravity = false;
		ship.AddComponent<SimShipAI>();
		Host.Run(3f);
		// The bounds are those of an exponential approach to 12 m/s with a 1 s time constant,
		// after 2.9 to 3.1 s, which is about 11.34 to 11.46 m/s.
		Assert.InRange(hull.velocity.z, 12f * (1f - Mathf.Exp(-2.9f)), 12f * (1f - Mathf.Exp(-3.1f)));    // closing on 12 m/s ahead
	}
}
