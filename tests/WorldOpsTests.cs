/*
 * Checks carrier deck gear, ground vehicles, water, transport, bases, wind and mission scripts.
 * Every test calls Host.Reset, builds bodies, trigger boxes and zones with the Obj, Body, Box and
 * Zone helpers, moves time on with Host.Run or Host.Step, and asserts on what reached the Env and
 * Parts recorders, which log the messages sent to the flight environment and to an aircraft. Root
 * objects start inactive so components and references are set before activation, while Zone
 * activates its object at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldOpsTests
{
	// What the flight environment's NaviText and managers are told.
	public class Env : MonoBehaviour
	{
		/// <summary>
		/// Texts and rescued pilots, each list in arrival order.
		/// </summary>
		public List<string> texts = new List<string>();
		public List<GameObject> rescued = new List<GameObject>();
		void showText(string t) { texts.Add(t); }
		void showTexts(string[] t) { texts.AddRange(t); }
		/// <summary>
		/// Receives setMapViewText and keeps nothing from it.
		/// </summary>
		void setMapViewText(string[] t) { }
		void PilotRescued(GameObject g) { rescued.Add(g); }
		void GameStop() { texts.Add("GameStop"); }
	}

	// What an aircraft's parts are told by a base or the wind.
	public class Parts : MonoBehaviour
	{
		/// <summary>
		/// Service messages in arrival order, so the base test can check the ReLoad, RePair, ReFuel
		/// sequence.
		/// </summary>
		public List<string> got = new List<string>();
		public Vector3 wind;
		public float damage;
		void ReLoad() { got.Add("ReLoad"); }
		void RePair() { got.Add("RePair"); }
		void ReFuel() { got.Add("ReFuel"); }
		void SetWind(Vector3 v) { wind = v; }
		/// <summary>
		/// Only the x part of each Damage vector is added up; leaving the battle zone is expected
		/// to total 20.
		/// </summary>
		void Damage(Vector2 d) { damage += d.x; }
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		GameObject go = new GameObject(name);
		// Parented objects keep their active state and follow their parent, and the offset is
		// local to that parent.
		if (parent) go.transform.SetParent(parent.transform, false);
		else go.SetActive(false);
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		return go;
	}

	static Rigidbody Body(GameObject go, float mass, Vector3 v = default(Vector3))
	{
		Rigidbody rb = go.AddComponent<Rigidbody>();
		// Gravity is off so a velocity passed as v, zero by default, stays constant.
		rb.useGravity = false;
		rb.mass = mass;
		rb.velocity = v;
		return rb;
	}

	static T Box<T>(GameObject go, Vector3 size, bool trigger) where T : Component
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		// Returns the T that GetComponent finds, otherwise adds one; with T as Collider this is
		// the BoxCollider just added.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static T Zone<T>(string name, float x, float size, string tag = null) where T : Component
	{
		// A trigger cube of the given edge length centred at (x, 0, 0), active at once so it
		// starts detecting straight away.
		GameObject go = Obj(name, null, x, 0, 0, tag);
		T c = Box<T>(go, Vector3.one * size, true);
		go.SetActive(true);
		return c;
	}

	static Env NewEnv()
	{
		GameObject go = Obj("FlightEnvironment", null, 0, 0, 0, "FlightEnvironment");
		Env env = go.AddComponent<Env>();
		go.SetActive(true);
		return env;
	}

	static AnimationClip Clip(string name)
	{
		// Every clip lasts 2 seconds, which is why an open door reads time 2.
		return new AnimationClip { name = name, length = 2f };
	}

	static AdvancedTouchControlController Hud(BasicTouchControlManager.ControlMode mode)
	{
		AdvancedTouchControlController hud = Prefabs.Hud();
		// Adds the speed-unit Text on the HUD and sets the control mode the test needs.
		hud.textSPEEDUnit = Obj("SpeedUnit", hud.gameObject).AddComponent<Text>();
		Object.FindObjectOfType<BasicTouchControlManager>().SetControlMode(mode);
		return hud;
	}

	static AudioSource Sound(GameObject go)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		// A 100-second clip, so playback is still running whenever a test checks isPlaying.
		a.clip = new AudioClip { length = 100f };
		return a;
	}

	[Fact]
	public void CatapultSnapsHoldsThenPullsThePlayerOffTheDeck()
	{
		Host.Reset();
		PhotonNetwork.offlineMode = true;
		GameObject chatGo = Obj("Chat");
		// The chat object collects messages, among them the "MAX POWER!" call checked below.
		ChatBraretia chat = chatGo.AddComponent<ChatBraretia>();
		chat.chatText = chatGo.AddComponent<Text>();
		Sound(chatGo);
		chatGo.SetActive(true);

		GameObject ship = Obj("Carrier");
		ship.AddComponent<RoomManagerNET>();
		Animation doors = ship.AddComponent<Animation>();
		doors.AddClip(Clip("blast_door_3"), "blast_door_3");
		SimCarrierAniMixer mixer = ship.AddComponent<SimCarrierAniMixer>();
		GameObject catGo = Obj("Cat", ship);
		Sound(catGo);
		// A 6×6×30 trigger box on the carrier's centre line at x 0.
		SimCatapult cat = Box<SimCatapult>(catGo, new Vector3(6, 6, 30), true);
		// catID, the shooter's shooterID and the door clip name all use 3.
		cat.catID = 3; cat.attachDelay = 5; cat.carrierAnimationMixer = mixer;
		// The puller sits 400 ahead of the carrier's origin along z.
		cat.tPuller = Obj("Puller", ship, 0, 0, 400).transform;
		cat.blocker = Obj("Blocker", catGo);
		SimArresterLandingZone zone = Box<SimArresterLandingZone>(Obj("Zone", ship), new Vector3(20, 20, 60), true);
		GameObject crewGo = Obj("Shooter", ship, 10, 0, 0);
		crewGo.AddComponent<Animation>();
		SimCrewManShooter crew = crewGo.AddComponent<SimCrewManShooter>();
		crew.shooterID = 3;
		crew.catapult = cat;
		crew.clipIdle = Clip("idle"); crew.clipForward = Clip("fwd"); crew.clipStop = Clip("stop");
		crew.clipMaxPower = Clip("max"); crew.clipLaunch = Clip("launch");
		// Landing-zone events go to the shooter.
		zone.eventMsgReceivers = new[] { crewGo };
		ship.SetActive(true);

		GameObject plane = Obj("Plane", null, 2, 1, -3, "Player");
		// The plane starts 2 off the track and yawed 20°, so the next two assertions show the
		// catapult snapping it to x 0 and heading 0.
		plane.transform.eulerAngles = new Vector3(0, 20, 0);
		Rigidbody rb = Body(plane, 10000);
		// Launch force 100000 against a mass of 10000.
		Box<SimCatapultData>(plane, Vector3.one * 2, false).launchForce = 100000;
		GameObject cockpit = Obj("Cockpit", plane);
		AudioSource cockpitSound = Sound(cockpit);
		cockpit.AddComponent<CatapultCockpitSoundPlayer>();
		plane.SetActive(true);

		Host.Run(0.1f);
		Assert.Equal(SimCatapult.CatMode.Attach, cat.catMode);
		Assert.Equal(0f, plane.transform.position.x, 3);   // on the track
		Assert.Equal(0f, plane.transform.eulerAngles.y, 1); // on the catapult heading
		Assert.True(cat.blocker.activeSelf);
		Assert.Same(plane.transform, crew.tTarget);

		while (cat.catMode != SimCatapult.CatMode.Rampup && Time.time < 10) Host.Step();
		Assert.Contains("MAX POWER!", chat.messages);
		Assert.Equal("stop", crewGo.GetComponent<Animation>().clip.name);
		// MaxPower sent to the catapult moves the shooter from the stop clip to the launch clip.
		catGo.SendMessage("MaxPower");
		Host.Run(1.2f);
		Assert.Equal("launch", crewGo.GetComponent<Animation>().clip.name);
		Host.Run(6f);
		Assert.False(cat.blocker.activeSelf);               // launched: blocker down, sounds on
		Assert.True(cockpitSound.isPlaying);
		Assert.True(catGo.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(2f, doors["blast_door_3"].time);     // door open
		Host.Run(4f);
		Assert.Null(cat.tAircraft);                          // released by the puller
		Assert.Equal(SimCatapult.CatMode.Idle, cat.catMode);
		// Beyond 385 along z, close to the puller at 400 where the plane was let go.
		Assert.True(plane.transform.position.z > 385f);
		Assert.Equal(0f, doors["blast_door_3"].time);      // door lowered again
	}

	// A carrier aircraft with an arrestor hook, its hook toggle on the HUD, and a deck wire.
	static SimArresterHook HookedPlane(float mass, out Image button)
	{
		// Sets the HUD to aircraft mode and gives the hook button an Image whose colour the tests
		// read.
		AdvancedTouchControlController hud = Hud(BasicTouchControlManager.ControlMode.AIRCRAFT);
		button = hud.buttonHook.gameObject.AddComponent<Image>();
		GameObject plane = Obj("Plane", null, 0, 1, -30, "Player");
		Rigidbody rb = Body(plane, mass);
		AnimationMixer mixer = plane.AddComponent<AnimationMixer>();
		mixer.target = plane.AddComponent<Animation>();
		mixer.hasHook = true; mixer.suspensionClipNames = new string[0]; mixer.suspensionAnimators = new SuspensionAnimator[0];
		plane.AddComponent<SimAircraftHookControl>().animationMixer = mixer;
		// The hook child is tagged PlayerHook, sits 1 below and 3 behind the plane's origin, and
		// is a 1-unit trigger.
		SimArresterHook hook = Box<SimArresterHook>(Obj("Hook", plane, 0, -1, -3, "PlayerHook"), Vector3.one, true);
		hook.aircraftRig = rb; hook.tHookTop = hook.transform;
		hook.hookController = plane.GetComponent<SimAircraftHookControl>();
		plane.SetActive(true);
		return hook;
	}

	static SimArresterWire Wire(float z)
	{
		// A 30-wide trigger at the given z, with a nail 15 to each side and two line renderers.
		GameObject go = Obj("Wire", null, 0, 0, z);
		SimArresterWire wire = Box<SimArresterWire>(go, new Vector3(30, 4, 4), true);
		wire.tLeftMail = Obj("L", go, -15).transform; wire.tRightNail = Obj("R", go, 15).transform;
		wire.wireRenderer1 = go.AddComponent<LineRenderer>(); wire.wireRenderer2 = Obj("W2", go).AddComponent<LineRenderer>();
		go.SetActive(true);
		return wire;
	}

	[Fact]
	public void TappedHookCatchesTheWireWhichStopsTheAircraftUntilTheHookIsRaised()
	{
		Host.Reset();
		Image button;
		SimArresterHook hook = HookedPlane(5000, out button);
		SimArresterWire wire = Wire(0);
		GameObject crewGo = Obj("Crew", null, 20, 0, 0);
		crewGo.AddComponent<Animation>();
		SimCrewmanArrester crew = crewGo.AddComponent<SimCrewmanArrester>();
		crew.wires = new[] { wire };
		crew.clipIdle = Clip("idle"); crew.clipForward = Clip("fwd"); crew.clipStop = Clip("stop"); crew.clipLeft = Clip("left");
		crewGo.SetActive(true);
		Host.Step();
		// Red while the hook is up.
		Assert.Equal(Color.red, button.color);

		hook.aircraftRig.SendMessage("TouchTap", "tapHook");
		// Yellow right after the tap, then green after 4.1 s once the hook is down.
		Assert.Equal(Color.yellow, button.color);
		Host.Run(4.1f);
		Assert.Equal(Color.green, button.color);

		// 60 m/s toward the wire at z 0 from a start at z -30.
		hook.aircraftRig.velocity = new Vector3(0, 0, 60);
		Host.Run(4f);
		Assert.Same(hook.aircraftRig.transform, wire.tAircraft);
		// A 5000 kg plane is brought under 1 m/s while on the wire, and the crewman shows the stop
		// clip.
		Assert.True(hook.aircraftRig.velocity.magnitude < 1f);     // braked to a stop
		Assert.Equal("stop", crewGo.GetComponent<Animation>().clip.name);

		hook.aircraftRig.SendMessage("TouchTap", "tapHook");       // raise: the wire lets go
		Host.Step();
		Assert.Null(wire.tAircraft);
		// The hook's collider is disabled once raised, so it cannot catch again.
		Assert.False(hook.GetComponent<Collider>().enabled);
		Host.Run(4.1f);
		Assert.Equal(Color.red, button.color);
		// Four seconds later the button is red again and the crewman is back to the forward clip.
		Assert.Equal("fwd", crewGo.GetComponent<Animation>().clip.name);
	}

	[Fact]
	public void WirePulledPast50mFreesTheHookForTheNextWire()
	{
		Host.Reset();
		Image button;
		// A mass of 1e6 is too heavy for the first wire to stop, so the plane runs on past 50 m.
		SimArresterHook hook = HookedPlane(1e6f, out button);
		SimArresterWire first = Wire(0), second = Wire(80);
		Host.Step();
		hook.aircraftRig.SendMessage("TouchTap", "tapHook");
		Host.Run(2.5f);
		hook.aircraftRig.velocity = new Vector3(0, 0, 60);
		// Starting near z -33 at 60 m/s, the hook reaches the first wire at z 0 within 0.9 s.
		Host.Run(0.9f);
		Assert.Same(first.transform, hook.caughtWire);
		Host.Run(1.5f);
		Assert.Null(first.tAircraft);                 // let go beyond 50 m
		// The second wire at z 80 then holds both the aircraft and the hook.
		Assert.Same(hook.aircraftRig.transform, second.tAircraft);
		Assert.Same(second.transform, hook.caughtWire);
	}

	[Fact]
	public void FleetPlacedInItsAreaSteamsAlongItsOwnHeading()
	{
		Host.Reset();
		// A fixed seed makes the random placement and heading repeat from run to run.
		Random.InitState(7);
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom("sea", true, true, 4);
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;
		Obj("Sea", null, 0, 5, 0, "SeaLevel").SetActive(true);
		GameObject area = Obj("Area", null, 1000, 0, 2000);
		area.AddComponent<SphereCollider>().radius = 300;
		area.SetActive(true);
		GameObject ship = Obj("Carrier");
		Rigidbody rb = Body(ship, 1e5f);
		ship.AddComponent<SimCarrierRandomPosition>().spawnAreas = new[] { area.transform };
		ship.AddComponent<SimCarrierMovement>();
		ship.SetActive(true);

		Host.Run(1f);
		// The fleet heading is read from the room's custom properties, where the carrier scripts
		// put it.
		float heading = (float)PhotonNetwork.room.customProperties["Carrier_fleet_heading"];
		Assert.Equal(heading, ship.transform.eulerAngles.y, 2);
		// Within 300 of the area centre, the radius of its sphere.
		Assert.InRange(ship.transform.position.x, 700f, 1300f);
		Assert.InRange(ship.transform.position.z, 1700f, 2300f);
		// The velocity points along the ship's local -z, the opposite of transform.forward.
		Assert.True(Vector3.Dot(rb.velocity.normalized, -ship.transform.forward) > 0.999f, "heading " + heading + " velocity " + rb.velocity);
	}

	static HingeJoint[] Wheels(GameObject tank, float x)
	{
		// One hinged wheel per side at the given x, joined to the tank's body, so Body must be
		// called first; returned as a one-element array.
		GameObject go = Obj("Wheel", tank, x, -1);
		go.AddComponent<Rigidbody>();
		HingeJoint h = go.AddComponent<HingeJoint>();
		h.connectedBody = tank.GetComponent<Rigidbody>();
		return new[] { h };
	}

	[Fact]
	public void TankStickDrivesEachTracksWheelMotorsTrackAnimationAndSpeedReadout()
	{
		Host.Reset();
		AdvancedTouchControlController hud = Hud(BasicTouchControlManager.ControlMode.VEHICLE);
		GameObject tank = Obj("Tank");
		Rigidbody rb = Body(tank, 30000);
		HingeJoint[] left = Wheels(tank, -1.5f), right = Wheels(tank, 1.5f);
		tank.AddComponent<Animation>();
		TrackAnimation track = tank.AddComponent<TrackAnimation>();
		track.mainRig = rb; track.clip_L_Track = Clip("L"); track.clip_R_Track = Clip("R");
		track.audio_Engine = Sound(Obj("Engine", tank)); track.audio_Track = Sound(Obj("Tracks", tank));
		TankMechanicControl drive = tank.AddComponent<TankMechanicControl>();
		drive.mainRig = rb; drive.tCG = Obj("CG", tank, 0, -0.5f).transform; drive.trackAnimation = track;
		drive.wheels_L = left; drive.wheels_R = right;
		TrackScroll scroll = tank.AddComponent<TrackScroll>();
		scroll.trackAnimation = track;
		scroll.L_renderer = Obj("LT", tank).AddComponent<MeshRenderer>(); scroll.R_renderer = Obj("RT", tank).AddComponent<MeshRenderer>();
		tank.SetActive(true);
		Host.Step();

		hud.vehicle_joystickController.output = new Vector2(0.5f, 0.6f);   // forward, steering right
		rb.velocity = new Vector3(0, 0, 10);
		Host.Run(0.1f);
		Assert.Equal("mph", hud.textSPEEDUnit.text);
		// 10 m/s is about 22.4 mph, shown as "22".
		Assert.Equal("22", hud.textSPEED.text);
		Assert.Equal(1500f * 0.85f, left[0].motor.targetVelocity, 1);
		// With the stick at (0.5, 0.6) the left wheels get 0.85 and the right 0.35 of 1500.
		Assert.Equal(1500f * 0.35f, right[0].motor.targetVelocity, 1);
		Assert.False(left[0].useLimits);
		Assert.Equal(37.5f, track.clip_L_spd, 2);                  // 5 * 0.75 * 10 m/s
		// Engine pitch 0.8 at this throttle and speed.
		Assert.Equal(0.8f, track.audio_Engine.pitch, 3);
		Assert.True(scroll.L_renderer.material.mainTextureOffset.x > 0f);

		hud.vehicle_joystickController.output = new Vector2(0.5f, -1f);    // reverse at half wheel speed, turn mirrored
		Host.Step();
		// In reverse the turn is mirrored: the right side gets the full -750 and the left three
		// quarters of it.
		Assert.Equal(-750f * 0.75f, left[0].motor.targetVelocity, 1);
		Assert.Equal(-750f, right[0].motor.targetVelocity, 1);

		hud.vehicle_joystickController.output = Vector2.zero;             // stopped: wheels held
		rb.velocity = Vector3.zero;
		Host.Step();
		Assert.Equal(0f, left[0].motor.targetVelocity);
		// Limits are on for both sides, holding the wheels still.
		Assert.True(left[0].useLimits && right[0].useLimits);
	}

	[Fact]
	public void WaterFloatsABodyBoatsBobAndACharacterWalksOnTheGround()
	{
		Host.Reset();
		GameObject crate = Obj("Crate", null, 0, -3, 0);
		// Gravity is on for the crate, which starts 3 below a water level of 0.
		Body(crate, 1000).useGravity = true;
		crate.AddComponent<WaterPhysics>().waterLevel = 0;
		crate.SetActive(true);
		GameObject boat = Obj("Boat", null, 100, 0, 0);
		boat.AddComponent<BobbingBoat>();
		boat.SetActive(true);
		GameObject ground = Obj("Ground", null, 500, 0, 50);
		ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		ground.SetActive(true);
		GameObject man = Obj("Man", null, 500, 5, 50);
		SimpleCharacterMotor motor = man.AddComponent<SimpleCharacterMotor>();
		motor.charController = man.AddComponent<CharacterController>();
		motor.moveDirection = new Vector3(0, 0, 2);
		man.SetActive(true);

		for (int i = 0; i < 500; i++)
		{
			Host.Step();
			if (i > 400) Assert.InRange(crate.transform.position.y, -0.6f, 0.6f);   // settles at the water line   // floats about the water line
		}
		// The boat bobs with Time.time: height cos(t)·0.06 − 0.15 and pitch sin(t)·5 degrees.
		Assert.Equal(Mathf.Cos(Time.time) * 0.06f - 0.15f, boat.transform.position.y, 4);
		Assert.Equal(Mathf.Sin(Time.time) * 5f, Mathf.DeltaAngle(0, boat.transform.eulerAngles.x), 3);
		Assert.True(motor.isGrounded);
		Assert.Equal(1.5f, man.transform.position.y, 1);            // on the ground, half its height up
		Assert.Equal(70f, man.transform.position.z, 0);             // 2 m/s for 10 s
	}

	[Fact]
	public void HelicopterCollectsADownedPilotAndDropsHimWhenStoppedInTheReloadZone()
	{
		Host.Reset();
		Env env = NewEnv();
		GameObject heli = Obj("Heli", null, 0, 0, 0, "Player");
		Rigidbody rb = Body(heli, 1000);
		// A 6-unit trigger on the helicopter serves as the cabin.
		SimTransportable cabin = Box<SimTransportable>(heli, Vector3.one * 6, true);
		cabin.aircraft_rig = rb;
		cabin.seats = new[] { Obj("Seat1", heli).transform, Obj("Seat2", heli, 1).transform };
		cabin.deploySpots = new[] { Obj("Spot", heli, 0, 0, -10).transform };
		heli.SetActive(true);
		// Layer 21 and the DownedPilot tag; at z 2 the pilot is already inside the cabin box.
		GameObject pilot = Obj("Pilot", null, 0, 0, 2, "DownedPilot");
		pilot.layer = 21;
		pilot.AddComponent<BoxCollider>();
		pilot.SetActive(true);

		Host.Run(0.5f);
		// The pilot takes seats[1], one seat stays free, and the mass grows from 1000 to 1100.
		Assert.Same(cabin.seats[1], pilot.transform.parent);
		Assert.Equal(1, cabin.availableSeat);
		Assert.Equal(1100f, rb.mass);
		Assert.Contains("Passenger is onboard.", env.texts);

		// A 40-unit zone tagged ReLoad around the stopped helicopter.
		Zone<Collider>("Base", 0, 40, "ReLoad");
		Host.Run(4.5f);
		Assert.Null(pilot.transform.parent);
		Assert.Equal(2, cabin.availableSeat);
		Assert.Equal(1000f, rb.mass);
		// By 4.5 s the pilot is unparented, both seats are free and the mass is back to 1000.
		Assert.Contains("Passengers released.", env.texts);
	}

	[Fact]
	public void HoistTakesTheCargoOnAJointAndReleasesItAtTheDropOff()
	{
		Host.Reset();
		GameObject heli = Obj("Heli", null, 0, 5.5f, 0);
		Rigidbody rb = Body(heli, 3000);
		// The hoist sits 5 below the helicopter at y 5.5, i.e. at y 0.5, inside the cargo's 2-unit
		// box at the origin.
		Box<Collider>(Obj("Hoist", heli, 0, -5, 0, "Hoist"), Vector3.one, true);
		heli.SetActive(true);
		GameObject cargo = Obj("Cargo");
		Body(cargo, 500);
		HoistAttacher sling = Box<HoistAttacher>(cargo, Vector3.one * 2, false);
		sling.goCargo = cargo; sling.lineRenderer = cargo.AddComponent<LineRenderer>();
		cargo.SetActive(true);

		Host.Run(0.1f);
		Assert.Equal(HoistAttacher.HoistStatus.Attached, sling.hoistStatus);
		// Attached at once, through a SpringJoint to the helicopter's body.
		Assert.Same(rb, cargo.GetComponent<SpringJoint>().connectedBody);

		Zone<Collider>("DropOffZone", 0, 10);
		// In the drop-off zone for 3.1 s, the joint is removed and the status moves to Waiting,
		// then to Released after 30 s more.
		Host.Run(3.1f);
		Assert.Null(cargo.GetComponent<SpringJoint>());
		Assert.Equal(HoistAttacher.HoistStatus.Waiting, sling.hoistStatus);
		Host.Run(30f);
		Assert.Equal(HoistAttacher.HoistStatus.Released, sling.hoistStatus);

		GameObject hook = Obj("Hook", null, 100, 0, 0, "Hoist");
		Rigidbody hookRb = Body(hook, 10);
		hook.AddComponent<BoxCollider>();
		hook.SetActive(true);
		HoistAttractor pull = Zone<HoistAttractor>("Attractor", 100, 20);
		// The load sits 5 ahead along +z of the attractor, so the pull should act along z and not
		// x.
		pull.tTarget = Obj("Load", pull.gameObject, 0, 0, 5).transform;
		Host.Run(0.5f);
		Assert.True(hookRb.velocity.z > 1f && Mathf.Abs(hookRb.velocity.x) < 0.01f);   // drawn toward the load
	}

	[Fact]
	public void BaseServicesAStoppedPlayerOnceAndTheCentreReceivesARescuedPilot()
	{
		Host.Reset();
		Env env = NewEnv();
		PhotonNetwork.offlineMode = true;
		Global.playerSide = 1;
		Global.PlayerAircraftType = AircraftInfo.AircraftType.land_fighter.ToString();
		Zone<Reload>("Base", 0, 50);
		GameObject plane = Obj("Plane", null, 0, 0, 0, "Player");
		// Rolling at 5 m/s through the base.
		Rigidbody rb = Body(plane, 1000, new Vector3(0, 0, 5));
		Parts parts = Box<Parts>(plane, Vector3.one * 2, false);
		plane.SetActive(true);
		Host.Run(0.5f);
		Assert.Empty(parts.got);                         // still rolling
		rb.velocity = Vector3.zero;
		Host.Run(0.5f);
		// Stopped, the plane gets the three services in this order, once each.
		Assert.Equal(new[] { "ReLoad", "RePair", "ReFuel" }, parts.got);
		Assert.Contains("Reloaded & Repaired", env.texts);

		Zone<ReceiveCenter>("Centre", 300, 20);
		GameObject pilot = Obj("Pilot", null, 300, 0, 0, "DownedPilot");
		pilot.layer = 21;
		Body(pilot, 80);
		pilot.AddComponent<BoxCollider>();
		pilot.SetActive(true);
		// Not yet at 4.5 s, but by 5.5 s the centre has reported the pilot through PilotRescued.
		Host.Run(4.5f);
		Assert.Empty(env.rescued);
		Host.Run(1f);
		Assert.Same(pilot, env.rescued[0]);
	}

	[Fact]
	public void WinchPullsTheGliderAfterTwoSecondsAndLetsGoOverhead()
	{
		Host.Reset();
		Env env = NewEnv();
		// The button is tagged uiControlHook and its TouchReceiver's target is expected to be the
		// winch.
		GameObject button = Obj("HookButton", null, 0, 0, 0, "uiControlHook");
		TouchReceiver touch = button.AddComponent<TouchReceiver>();
		button.SetActive(true);
		// The winch is under the environment, so the StartLauncher broadcast reaches it.
		SimWinchLaunch winch = Obj("Winch", env.gameObject).AddComponent<SimWinchLaunch>();
		winch.powerFactor = 5000;
		GameObject glider = Obj("Glider", null, 0, 5, 200);
		winch.glider = Body(glider, 500);
		winch.winchHook = Obj("Hook", glider).transform;
		glider.SetActive(true);
		Host.Step();
		Assert.Same(winch.gameObject, touch.touchEventTarget);

		env.BroadcastMessage("StartLauncher");
		// No pull at 1.5 s, pull toward the winch by 2.5 s.
		Host.Run(1.5f);
		Assert.Equal(Vector3.zero, glider.GetComponent<Rigidbody>().velocity);
		Host.Run(1f);
		Assert.True(glider.GetComponent<Rigidbody>().velocity.z < -1f);   // drawn toward the winch
		Assert.NotNull(winch.glider);
		// At 400 up and 50 out the glider is nearly above the winch, and one step later it is
		// released.
		glider.transform.position = new Vector3(0, 400, 50);               // nearly overhead
		Host.Step();
		Assert.True(winch.release);
	}

	[Fact]
	public void WindReachesThePlayerAndLeavingTheBattleZoneHurts()
	{
		Host.Reset();
		Env env = NewEnv();
		GameObject plane = Obj("Plane", null, 0, 0, 0, "Player");
		Body(plane, 1000);
		Parts parts = Box<Parts>(plane, Vector3.one * 2, false);
		plane.SetActive(true);
		GameObject windGo = Obj("Wind");
		SimWind wind = windGo.AddComponent<SimWind>();
		wind.windDir = SimWind.WindDirection.SE;
		windGo.SetActive(true);
		Host.Run(3f);
		// A SE wind has a positive x part and a negative z part, each between 1 and 10.
		Assert.InRange(wind.v.x, 1f, 10f);
		Assert.InRange(wind.v.z, -10f, -1f);
		Assert.Equal(wind.vWind, parts.wind);
		Object.Destroy(windGo);

		GameObject gust = Obj("Gust");
		// Rotated 90° about y, so the gust's forward is +x and its 12-unit wind points along x.
		gust.transform.eulerAngles = new Vector3(0, 90, 0);
		Box<SimWindArea>(gust, Vector3.one * 50, true);
		Box<PlayerBlockerController>(gust, Vector3.one * 50, true);
		gust.SetActive(true);
		Host.Run(0.1f);
		Assert.True(Vector3.Distance(new Vector3(12, 0, 0), parts.wind) < 0.01f);
		plane.transform.position = new Vector3(500, 0, 0);                // out of the zone
		// Out of the zone for 4.1 s: the wind is cleared, 20 damage is added up from the Damage
		// messages and the warning is shown.
		Host.Run(4.1f);
		Assert.Equal(Vector3.zero, parts.wind);
		Assert.Equal(20f, parts.damage);
		Assert.Contains("Return to the battle zone immediately.", string.Join("|", env.texts));
		plane.transform.position = Vector3.zero;
		Host.Run(4f);
		// Back inside, no further damage is dealt.
		Assert.Equal(20f, parts.damage);
	}

	static GameObject Under(GameObject parent, string name)
	{
		// Obj with no parent deactivates first and parents afterwards, so this child stays
		// inactive until the test activates it.
		GameObject go = Obj(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static GameObject Player()
	{
		// A 1000 kg player body with a solid box collider, active at once.
		GameObject plane = Obj("Plane", null, 0, 0, 0, "Player");
		Body(plane, 1000);
		plane.AddComponent<BoxCollider>();
		plane.SetActive(true);
		return plane;
	}

	[Fact]
	public void MissionsEndWhenTheirTargetsAreGone()
	{
		Host.Reset();
		Env env = NewEnv();
		Global.playerSide = 1;
		GlobalGameSession.my_victories = 0;
		GlobalDist.gameDist = GlobalDist.GameDistribution.USAF;
		GameObject ours = Obj("Ours"), theirs = Obj("Theirs");
		// One primary objective per side; destroying the side-2 one later ends the main mission.
		ours.AddComponent<ObjectInfo>().myObjectiveType = ObjectInfo.ObjectiveType.PrimarySide1;
		theirs.AddComponent<ObjectInfo>().myObjectiveType = ObjectInfo.ObjectiveType.PrimarySide2;
		ours.SetActive(true);
		theirs.SetActive(true);
		Dyn_MissionController dyn = Under(env.gameObject, "Dyn").AddComponent<Dyn_MissionController>();
		dyn.missionObjective = new[] { "Destroy the depot" };
		dyn.gameObject.SetActive(true);
		GameObject[] targets = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			targets[i] = Obj("Target" + i, null, 100 * i);
			// Each target's damageable part is a child, and destroying it counts that target as
			// gone.
			Obj("Part", targets[i]).AddComponent<SimDamagablePart>();
			targets[i].SetActive(true);
		}
		GameObject subGo = Under(env.gameObject, "Sub");
		SubMissionManager sub = subGo.AddComponent<SubMissionManager>();
		sub.missionDescs_side_1 = new[] { "Sink the convoy" }; sub.missionDescs_side_2 = new[] { "Guard the convoy" };
		sub.targetsToDestroy = targets;
		subGo.SetActive(true);

		Host.Run(17f);
		Assert.Contains("Destroy the depot", env.texts);
		Assert.Contains("Sink the convoy", env.texts);
		Object.Destroy(targets[0].transform.GetChild(0).gameObject);
		Host.Run(5f);
		// One of the two targets is gone: 50 percent.
		Assert.Equal(50f, sub.currentPercent);
		Object.Destroy(targets[1].transform.GetChild(0).gameObject);
		Object.Destroy(theirs);
		Host.Run(5f);
		Assert.Contains("Mission Accomplished!", env.texts);
		// The sub-mission manager removes itself once done, and later the mission controller does
		// too.
		Assert.True(sub == null);
		Host.Run(40f);
		Assert.Contains("Main Objective Accomplished!", env.texts);
		// The win is counted once.
		Assert.Equal(1, GlobalGameSession.my_victories);
		Assert.True(dyn == null);
	}

	[Fact]
	public void TriggersSwitchMissionStagesAndWaypointsLeadOn()
	{
		Host.Reset();
		Env env = NewEnv();
		GlobalGameSession.my_victories = 0;
		GameObject player = Player();
		GameObject stage1 = Obj("Stage1"), stage2 = Obj("Stage2");
		stage1.SetActive(true);
		stage2.SetActive(true);
		GameObject trig = Obj("Trigger", null, 1000);
		// A 50-unit box at x 1000.
		trig.AddComponent<BoxCollider>().size = Vector3.one * 50;
		TriggerController tc = trig.AddComponent<TriggerController>();
		tc.missionResult = TriggerController.MissionResult.Success; tc.displayTexts = new[] { "Stage two" };
		tc.enableTarget = stage2; tc.disableTarget = stage1;
		trig.SetActive(true);
		// Activating the trigger hides the stage to enable at once; the stage to disable stays
		// until the trigger fires.
		Assert.False(stage2.activeSelf);
		Assert.True(stage1.activeSelf);       // shown until the trigger fires
		// A wingman tagged Aircraft placed inside the box fires the trigger.
		GameObject wingman = Obj("Wingman", null, 1000, 0, 0, "Aircraft");
		Body(wingman, 100);
		wingman.AddComponent<BoxCollider>();
		wingman.SetActive(true);
		Host.Run(0.1f);
		Assert.True(stage2.activeSelf);
		Assert.False(stage1.activeSelf);
		// After firing, the trigger deactivates itself and a Success result adds a victory.
		Assert.False(trig.activeSelf);
		Assert.Equal(1, GlobalGameSession.my_victories);
		Assert.Contains("Stage two", env.texts);

		GameObject route = Obj("Route");
		PlayerWaypointController pwc = route.AddComponent<PlayerWaypointController>();
		pwc.waypoints = new[] { Obj("WP0", route, 0, 0, 1000).transform, Obj("WP1", route, 0, 0, 5000).transform };
		route.SetActive(true);
		// The player stays at the origin: at 10.1 s the route still holds the first waypoint at z
		// 1000; by 11.1 s it has moved on.
		Host.Run(10.1f);
		Assert.True(pwc.waypoints[0].gameObject.activeSelf);
		Host.Run(1f);                          // within 1500 m of the first: on to the next
		Assert.Equal(1, pwc.iWP);
		Assert.False(pwc.waypoints[0].gameObject.activeSelf);
		Assert.True(pwc.waypoints[1].gameObject.activeSelf);
	}

	[Fact]
	public void TrainingLoadsItsMissionAndTheTutorialsPayTheirAwards()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		// Starting dive-bombing training loads MainGamePlay and sets the aircraft, mission prefab
		// and difficulty.
		new GameObject("Menu").AddComponent<TrainingManager>().Start_Training_Dive_Bombing();
		Assert.Equal("MainGamePlay", Application.loadedLevelName);
		Assert.Equal("prop_SBD_player", Global.PlayerAircraftName);
		Assert.Equal("Training_BattlePearlHarbor_DiveBombing", Global.SelectedMissionPrefabName);
		Assert.Equal("Hard", Global.gameDifficultySelector);

		Env env = NewEnv();
		NaviText.isBusy = false;
		// One ground kill and four air kills, the count the gunnery session reads later.
		GlobalGameSession.my_Ground_kills = 1;
		GlobalGameSession.my_Air_kills = 4;
		GlobalPilotProfile.SetSilverAmount(1000);
		GlobalPilotProfile._LoadSettings();
		GameObject tutGo = Under(env.gameObject, "DiveBombing");
		TutorialDiveBombing dive = tutGo.AddComponent<TutorialDiveBombing>();
		dive.waypoints = new Transform[3];
		// Built from last to first, so each waypoint's nextWP can point at the one after it,
		// already made.
		for (int i = 2; i >= 0; i--)
		{
			GameObject wp = Obj("WP_" + (i + 1), tutGo, 0, 0, 1000 * (i + 1));
			Box<WayPoint>(wp, Vector3.one * 100, true).nextWP = i < 2 ? dive.waypoints[i + 1].gameObject : null;
			wp.SetActive(false);
			dive.waypoints[i] = wp.transform;
		}
		tutGo.SetActive(true);
		GameObject player = Player();

		Host.Run(6.5f);
		Assert.Contains("Welcome to Pearl Harbor", env.texts);
		foreach (Transform wp in dive.waypoints)
		{
			Assert.True(wp.gameObject.activeSelf);
			player.transform.position = wp.position;
			Host.Run(0.1f);
			Assert.False(wp.gameObject.activeSelf);
		}
		Assert.Contains("The bomb hit target.", env.texts);
		// Silver goes from 1000 to 3000 with the dive-bombing award.
		Assert.Equal(3000, VelnodexCloud.GetInt("player_silverMedal_amount"));
		Host.Run(10f);
		Assert.Contains("GameStop", env.texts);

		// Settings are reloaded, and the gunnery award then takes silver from 3000 to 5000.
		GlobalPilotProfile._LoadSettings();          // the next session: aerial gunnery
		Under(env.gameObject, "Gunnery").AddComponent<TutorialAerialGunner>().gameObject.SetActive(true);
		Host.Run(17.5f);                            // four air kills counted after briefing and countdown
		Assert.Contains("Mission accomplished!", env.texts);
		Assert.Equal(5000, VelnodexCloud.GetInt("player_silverMedal_amount"));
		Host.Run(10f);
		// Each session sent one GameStop, two in all, and the summary panel stays hidden.
		Assert.Equal(2, env.texts.FindAll(t => t == "GameStop").Count);
		Assert.False(GlobalGameSession.displaySummaryPanel);
	}
}
