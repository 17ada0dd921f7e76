/*
 * Exercises the flight model end to end: a test builds a world with World (or the full gameplay
 * scene with Scene), spawns an aircraft from a prefab with Fly, advances simulated time with
 * Host.Step and Host.Run, then reads the aircraft's parts through Part and asserts on them. World
 * resets the host and saved preferences, sets the static game settings the aircraft tests rely on,
 * and fills the static hud that Throttle and the HUD taps use. Settings a test changes are mostly
 * left for the next World call to overwrite; the blackout test, which uses neither helper, puts
 * its own back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The flight model's jobs, on the start's aircraft prefabs (start/Prefabs.cs).
public class FlightTests
{
	/// <summary>
	/// Filled by World from Prefabs.Hud; Throttle and the gear, flap and rudder controls reach the
	/// aircraft through it, so in a test that skips World it still holds an earlier test's HUD.
	/// </summary>
	static AdvancedTouchControlController hud;

	// Sea level at 0, flat ground (layer 8) at 0, the in-flight UI; no autopilot engages by itself.
	static void World()
	{
		// Reset comes first, so the objects of an earlier test are gone before the settings,
		// ground and HUD below are made.
		Host.Reset();
		PlayerPrefs.DeleteAll();
		GlobalInput.easyFlightModel = false;
		GlobalInput.inputRudSense = 1f;
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Easy;
		Global.playOnlineMode = true;
		GlobalNetwork.isUnlimitedFuel = false;
		GlobalDifficulty.fuelConsumptionScale = 5f;
		GlobalDifficulty.fuelLoad = 1f;
		AdvancedTouchControlController.rudderControl = 0f;
		// The SeaLevel-tagged object is created at the origin, so sea level is at height 0.
		new GameObject("SeaLevel").tag = "SeaLevel";
		Ground(0f, 0f);
		hud = Prefabs.Hud();
	}

	/// <summary>
	/// Adds a 20000 × 20 × 20000 box on layer 8 whose top face is at height top and which spans z
	/// from z - 2000 to z + 18000; for Ground(1500, 300) the centre is (0, 290, 9500), so the
	/// raised top covers z from -500 to 19500.
	/// </summary>
	static void Ground(float z, float top)
	{
		GameObject g = new GameObject("Ground");
		g.layer = 8;
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(20000f, 20f, 20000f);
		b.center = new Vector3(0, top - 10f, z + 10000f - 2000f);
	}

	static GameObject Fly(GameObject prefab, float alt, float speed, float throttle)
	{
		// Spawns the prefab level at (0, alt, 0) and runs one step before the velocity along +z
		// and the throttle are set, so both are applied to an aircraft that has already started.
		GameObject go = (GameObject)Object.Instantiate(prefab, new Vector3(0, alt, 0), Quaternion.identity);
		Host.Step();
		go.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
		Throttle(throttle);
		return go;
	}

	static void Throttle(float v)
	{
		// The value reaches the slider through SetSliderValue sent to it and its children, not by
		// writing the slider directly.
		hud.sldThrottle.BroadcastMessage("SetSliderValue", v);
	}

	static T Part<T>(GameObject go) where T : Component
	{
		// First matching component on the object or any of its children, or null when there is
		// none.
		return go.GetComponentInChildren<T>();
	}

	static GameObject Scene()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Global.SelectedMissionPrefabName = null;
		Host.RegisterScene("Gameplay", Prefabs.GameplayScene);
		Application.LoadLevel("Gameplay");
		// Steps up to 1000 frames waiting for the scene to spawn a Player-tagged object; if none
		// appears, the method returns null.
		for (int i = 0; i < 1000 && GameObject.FindGameObjectWithTag("Player") == null; i++)
			Host.Step();
		return GameObject.FindGameObjectWithTag("Player");
	}

	[Fact]
	public void SpawnsAtTheChosenSpotAboveTheGround()
	{
		GameObject player = Scene();
		Assert.NotNull(player);
		Assert.StartsWith("P51D", player.name);
		// Spawn spot: x within 0.05 of 0, y rounding to 1100, z just forward of -2000.
		Assert.Equal(0f, player.transform.position.x, 1);
		Assert.Equal(1100f, player.transform.position.y, 0);
		Assert.InRange(player.transform.position.z, -2000f, -1990f);
		Host.Step();
		// air start: launched at 100 m/s with half throttle, about 1000 m above the ground
		Assert.Equal(100f, player.GetComponent<Rigidbody>().velocity.magnitude, 0);
		Assert.Equal(0.5f, AdvancedTouchControlController.throttleControl);
		Assert.InRange(player.GetComponent<SimAircraft>().altitudeAGL, 995f, 1005f);
	}

	[Fact]
	public void FullThrottleClimbsAndBurnsFuel()
	{
		GameObject player = Scene();
		// The throttle's lock is pressed before its slider is moved to full, in the order a finger
		// would do it.
		UISliderLock thumb = hud_Throttle();
		thumb.OnPointerDown(new PointerEventData(null));
		thumb.targetSlider.value = 1f;
		Host.Run(30f);
		SimAircraft acf = player.GetComponent<SimAircraft>();
		Assert.True(acf.altitude > 1200f, "altitude " + acf.altitude);
		Assert.True(Part<SimTurbineEngine>(player).engineRPM > 2900f);
		float fuel = player.GetComponent<SimFuelConsumption>().fuelPercent;
		// After 30 s at full power some fuel is gone, but at most 10 percent of it.
		Assert.InRange(fuel, 90f, 99.9f);
	}

	static UISliderLock hud_Throttle()
	{
		return Object.FindObjectOfType<BasicTouchControlManager>().advTouchControl.sldThrottle.GetComponent<UISliderLock>();
	}

	[Fact]
	public void LiftGrowsWithAngleUpToTheStallAndThinsWithAltitude()
	{
		World();
		GameObject p = Fly(Prefabs.PropFighter("p51"), 500f, 100f, 0f);
		// Kinematic, so the aircraft stays wherever the lift probe puts it and only the wing's
		// angle changes between readings.
		p.GetComponent<Rigidbody>().isKinematic = true;
		SimAirfoil wing = p.GetComponent<SimAircraftControl>().ailLeft;
		// Moves the aircraft to alt and trims the left airfoil so its angle of attack comes out at
		// alpha (alpha 8 gives a trim of -7.5). It then steps twice, checks the angle to the
		// nearest degree and returns the lift.
		System.Func<float, float, float> lift = (alt, alpha) =>
		{
			p.transform.position = new Vector3(0, alt, 0);
			wing.alpha_trim = -(alpha - 0.5f);
			Host.Step();
			Host.Step();
			Assert.Equal(alpha, wing.alpha, 0);
			return wing.lift;
		};
		float l2 = lift(500f, 2f), l8 = lift(500f, 8f), l16 = lift(500f, 16f), l22 = lift(500f, 22f);
		Assert.True(0f < l2 && l2 < l8 && l8 < l16, l2 + " " + l8 + " " + l16);
		// Past the stall at 22 degrees, lift must fall below 60 percent of the 16-degree value.
		Assert.True(l22 < l16 * 0.6f, "past the stall " + l22);
		// d22 is the drag left from the 22-degree reading; the 2-degree call after it must give
		// less than a third of that.
		float d22 = wing.drag;
		lift(500f, 2f);
		Assert.True(wing.drag > 0f && wing.drag < d22 / 3f, "drag " + wing.drag + " " + d22);
		// The same angle at 6000 m must give 50 to 60 percent of the lift at 500 m.
		Assert.InRange(lift(6000f, 8f) / l8, 0.5f, 0.6f);
	}

	[Fact]
	public void PistonEnginePropellerPullsAndBurnsFuel()
	{
		World();
		GameObject p = Fly(Prefabs.PropFighter("p51"), 1000f, 60f, 1f);
		Host.Run(8f);
		SimTurbineEngine eng = Part<SimTurbineEngine>(p);
		SimFuelConsumption fuel = p.GetComponent<SimFuelConsumption>();
		Assert.True(eng.engineRPM > 2800f);
		Assert.True(Part<SimPropThrust>(p).thrustForce > 15000f);
		Assert.True(p.GetComponent<SimAircraft>().fwdAirspeed > 70f);
		// Eight seconds at full power burn between 0.05 and 1 unit of internal fuel.
		Assert.InRange(fuel.currentIntFuel, fuel.maxIntFuel - 1f, fuel.maxIntFuel - 0.05f);
		// Body mass must follow the remaining internal fuel linearly on top of a 3500 base, to the
		// nearest unit.
		Assert.Equal(3500f + fuel.currentIntFuel * 0.81f * 5f, p.GetComponent<Rigidbody>().mass, 0);
	}

	[Fact]
	public void EngineStopsWhenTheFuelRunsOut()
	{
		World();
		GameObject prefab = Prefabs.PropFighter("p51");
		// The prefab's tank is shrunk before instantiation, so the copy starts with 2 units and
		// runs dry within the 14 s.
		prefab.GetComponent<SimFuelConsumption>().maxIntFuel = 2f;
		GameObject p = Fly(prefab, 1000f, 80f, 1f);
		Host.Run(14f);
		SimTurbineEngine eng = Part<SimTurbineEngine>(p);
		Assert.False(eng.engineON);
		Assert.True(p.GetComponent<SimFuelConsumption>().currentIntFuel <= 0f);
		// Three more seconds let the stopped engine spin down below 1500 rpm.
		Host.Run(3f);
		Assert.True(eng.engineRPM < 1500f, "rpm " + eng.engineRPM);
	}

	[Fact]
	public void RealisticModeDoesNotRestartAnEngineWithoutFuel()
	{
		World();
		// Set after World, which puts Easy mode back.
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
		GameObject prefab = Prefabs.PropFighter("p51");
		prefab.GetComponent<SimFuelConsumption>().maxIntFuel = 2f;
		// A G-meter with a kinematic weight hanging 1 m below it, and a negative-G cut-off wired
		// to the prefab's engine, are added to the prefab so the spawned copy carries them.
		GameObject gGo = new GameObject("Gmeter");
		gGo.transform.SetParent(prefab.transform);
		Gmeter g = gGo.AddComponent<Gmeter>();
		g.tweight = new GameObject("Weight").transform;
		g.tweight.SetParent(gGo.transform);
		g.tweight.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		g.tweight.localPosition = new Vector3(0, -1f, 0);
		SimNegativeGEngineShutoff cut = gGo.AddComponent<SimNegativeGEngineShutoff>();
		cut.engine = prefab.GetComponentInChildren<SimTurbineEngine>();
		cut.gMeter = g;
		GameObject p = Fly(prefab, 1000f, 80f, 1f);
		// 18 s is enough for the 2-unit tank to empty; the engine must then stay below 1500 rpm.
		Host.Run(18f);
		Assert.True(p.GetComponent<SimFuelConsumption>().currentIntFuel <= 0f);
		Assert.True(Part<SimTurbineEngine>(p).engineRPM < 1500f);
	}

	[Fact]
	public void JetAfterburnerLightsOnlyAtFullThrottle()
	{
		World();
		GameObject j = Fly(Prefabs.Jet("jet"), 3000f, 200f, 1f);
		Host.Run(25f);
		SimTurbineEngine eng = Part<SimTurbineEngine>(j);
		SimJetThrust jet = Part<SimJetThrust>(j);
		Assert.True(eng.afterBurner);
		// Thrust scale is the atmosphere density plus altitude / 20000, capped at 0.2; near 3000 m
		// the added part is about 0.15.
		float density = j.GetComponent<SimAtmosphere>().density + Mathf.Min(j.GetComponent<SimAircraft>().altitude / 20000f, 0.2f);
		float dry = jet.engineThrust * density;
		// At full throttle, thrust must be the dry thrust plus a fixed 29410, both multiplied by
		// that scale.
		Assert.Equal(dry + 29410f * density, jet.thrustForce, 0);
		// Half throttle must put the burner out within 0.1 s and leave thrust below the
		// full-throttle dry value.
		Throttle(0.5f);
		Host.Run(0.1f);
		Assert.False(eng.afterBurner);
		Assert.True(jet.thrustForce < dry);
	}

	[Fact]
	public void GearFlapsAndCanopyFollowTheirControls()
	{
		World();
		GameObject p = Fly(Prefabs.PropFighter("p51"), 1000f, 60f, 0.6f);
		Host.Run(4.5f);
		SimLandingGear gear = Part<SimLandingGear>(p);
		// the air start raised the gear; lowering it is refused at 100 m/s and done below
		Assert.False(gear.gearDown);
		// The gear tap at 110 m/s must be refused; the one at 60 m/s must lower the gear and tell
		// the animation mixer too.
		p.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 110f);
		Host.Step();
		hud.TapLandingGear();
		Assert.False(gear.gearDown);
		p.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 60f);
		Host.Step();
		hud.TapLandingGear();
		Assert.True(gear.gearDown);
		Assert.True(p.GetComponent<AnimationMixer>().gearDown);

		SimAirfoil wing = p.GetComponent<SimAircraftControl>().ailLeft;
		// One down tap sets 25 percent flap, which scales the airfoil's flap constant to 0.05 ×
		// 0.25 and shows 25% on the HUD.
		hud.TapFlapDn();
		Assert.Equal(0.05f * 0.25f, wing.flap_constant, 4);
		Assert.Equal("25%", hud.textFLAPS.text);
		// retracting at speed is never jammed
		hud.TapFlapDn();
		hud.TapFlapDn();
		hud.TapFlapDn();
		p.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 80f);
		Host.Step();
		hud.TapFlapUp();
		Assert.Equal(0.75f, Part<SimFlaps>(p).flapsPercentage);
		Assert.Equal(0.05f * 0.75f, wing.flap_constant, 4);
		// extending past half at speed is
		hud.TapFlapDn();
		Assert.Equal(0.5f, Part<SimFlaps>(p).flapsPercentage);

		SimAutoCanopy canopy = Part<SimAutoCanopy>(p);
		// The canopy stays shut in flight, and the global flag agrees with the part.
		Assert.False(canopy.canopyOpen);
		Assert.False(GlobalInput.isCanopyOpen);
	}

	[Fact]
	public void AirbrakeAndSpoilersDeployAtIdleThrottle()
	{
		World();
		// Zero throttle from the start; after 4.5 s the automatic brake must be out, with a
		// spoiler constant of 0.25.
		GameObject j = Fly(Prefabs.Jet("jet"), 3000f, 200f, 0f);
		Host.Run(4.5f);
		SimAutoAirBrake brake = Part<SimAutoAirBrake>(j);
		SimAirfoil wing = j.GetComponent<SimAircraftControl>().ailLeft;
		Assert.True(brake.AirbrakeDeploy);
		Assert.Equal(0.25f, wing.spoiler_constant);
		// Deployment must also raise the body's drag above 0.03.
		Assert.True(j.GetComponent<Rigidbody>().drag > 0.03f);
		Throttle(1f);
		// Full throttle must retract the brake and clear the spoilers within 1.5 s.
		Host.Run(1.5f);
		Assert.False(brake.AirbrakeDeploy);
		Assert.Equal(0f, wing.spoiler_constant);
	}

	[Fact]
	public void AutopilotHoldsAltitudeSpeedAndHeading()
	{
		World();
		// Offline here; the test expects the autopilot to be active after 20 s without being
		// engaged, holding 1000 m and 100 m/s within the asserted bands.
		Global.playOnlineMode = false;
		GameObject p = Fly(Prefabs.PropFighter("p51"), 1000f, 100f, 0.5f);
		Host.Run(20f);
		SimAircraft acf = p.GetComponent<SimAircraft>();
		SimPlaneAutoPilot ap = Part<SimPlaneAutoPilot>(p);
		Assert.True(ap.activate_auto_pilot);
		Assert.InRange(acf.altitude, 980f, 1020f);
		Assert.InRange(acf.fwdAirspeed, 95f, 105f);
		// heading lock banks right, toward a set heading 30° to the right
		ap.headingLCK = true;
		ap.setHeadingVector = new Vector3(0, 30f, 0);
		Host.Run(8f);
		Assert.True(acf.bankAngle < -10f, "bank " + acf.bankAngle);
		// DeltaAngle maps the yaw into -180..180, so a right turn reads positive: after 8 s it
		// must lie between 3 degrees and the 30-degree set heading.
		Assert.InRange(Mathf.DeltaAngle(0f, p.transform.eulerAngles.y), 3f, 30f);
	}

	[Fact]
	public void TerrainFollowingClimbsOverRisingGround()
	{
		World();
		Global.playOnlineMode = false;
		// The raised ground's top at 300 m already lies under the start point, so the aircraft at
		// 400 m begins 100 m above it and must stay 100 to 250 m above it past z 1500.
		Ground(1500f, 300f);
		GameObject p = Fly(Prefabs.PropFighter("p51"), 400f, 100f, 0.5f);
		Host.Run(25f);
		SimPlaneAutoPilot ap = Part<SimPlaneAutoPilot>(p);
		Assert.True(ap.TFRModeOn);
		SimAircraft acf = p.GetComponent<SimAircraft>();
		Assert.True(p.transform.position.z > 1500f);
		Assert.InRange(acf.altitudeAGL, 100f, 250f);
	}

	[Fact]
	public void HelicopterRotorLiftsWithThrottle()
	{
		World();
		// The helicopter starts at rest at 300 m with full throttle.
		GameObject h = Fly(Prefabs.Helicopter("heli"), 300f, 0f, 1f);
		Host.Run(15f);
		SimHeliRotor rotor = Part<SimHeliRotor>(h);
		Assert.InRange(rotor.RotorRPM, 280f, 300f);
		float alt = h.GetComponent<SimAircraft>().altitude;
		Host.Run(2f);
		// With the rotor at 280 to 300 rpm, it must climb more than 20 m in 2 s while its pitch
		// stays level to the nearest degree.
		Assert.True(h.GetComponent<SimAircraft>().altitude > alt + 20f);
		Assert.Equal(0f, h.transform.eulerAngles.x, 0);
	}

	[Fact]
	public void HelicopterAutopilotHoldsItsAltitude()
	{
		World();
		GameObject h = Fly(Prefabs.Helicopter("heli"), 300f, 0f, 1f);
		Host.Run(10f);
		// The autopilot is started by message after 10 s of climbing; the altitude at that moment
		// must be held within 15 m for 20 s.
		Part<SimHeliAutoPilot>(h).SendMessage("StartAutoPilot");
		float held = h.GetComponent<SimAircraft>().altitude;
		Host.Run(20f);
		Assert.InRange(h.GetComponent<SimAircraft>().altitude, held - 15f, held + 15f);
	}

	[Fact]
	public void ReversedWingFlexesTheOtherWay()
	{
		World();
		GameObject p = Fly(Prefabs.PropFighter("p51"), 1000f, 100f, 0.5f);
		Host.Run(2f);
		SimWingFlex[] flex = p.GetComponentsInChildren<SimWingFlex>();
		// DeltaAngle turns the 0–360 Euler z into -180..180, so 358 reads as -2; the two joints,
		// in child order, must bend by equal and opposite amounts of more than 1 degree.
		float left = Mathf.DeltaAngle(0, flex[0].wingJoint.localEulerAngles.z);
		float right = Mathf.DeltaAngle(0, flex[1].wingJoint.localEulerAngles.z);
		Assert.True(left > 1f);
		Assert.Equal(-left, right, 1);
	}

	[Fact]
	public void SnapOnTerrainPlacesTheSameHeightEachRestart()
	{
		World();
		GameObject truck = new GameObject("Truck");
		truck.transform.position = new Vector3(0, 20f, 0);
		truck.AddComponent<SnapOnTerrain>();
		// Both restarts from y 20 must leave the truck at 2 over the ground top at 0, so the
		// second snap, which starts from the first result, gives the same height.
		truck.SendMessage("GameRestart");
		float first = truck.transform.position.y;
		truck.SendMessage("GameRestart");
		Assert.Equal(2f, first, 3);
		Assert.Equal(first, truck.transform.position.y, 3);
	}

	[Fact]
	public void ReversedRudderGetsFullAuthority()
	{
		World();
		GameObject p = Fly(Prefabs.PropFighter("p51"), 1000f, 100f, 0.5f);
		// Inverted sensitivity set after Fly: a full right slider must give a rudder of -1.
		GlobalInput.inputRudSense = -1f;
		hud.sldRudder.value = 1f;
		Host.Run(2f);
		Assert.Equal(-1f, AdvancedTouchControlController.rudderControl, 2);
	}

	[Fact]
	public void DropTanksDrainFirstAndAJettisonedTankStopsCounting()
	{
		World();
		GameObject j = Fly(Prefabs.Jet("jet"), 3000f, 200f, 1f);
		Host.Run(6.5f);
		SimFuelConsumption fuel = j.GetComponent<SimFuelConsumption>();
		SimFuelDropTank[] tanks = j.GetComponentsInChildren<SimFuelDropTank>();
		// After 6.5 s at full power, the two drop tanks have supplied all the fuel, so the
		// internal tank is still full.
		Assert.Equal(2, fuel.dropTanksList.Count);
		Assert.Equal(fuel.maxIntFuel, fuel.currentIntFuel);
		Assert.Equal(1268f / 5f, tanks[0].maxFuel_L);
		// a tank switched off and on again keeps its capacity and fuel
		tanks[0].currentFuel_L = 100f;
		tanks[0].gameObject.SetActive(false);
		tanks[0].gameObject.SetActive(true);
		Assert.Equal(1268f / 5f, tanks[0].maxFuel_L);
		Assert.Equal(100f, tanks[0].currentFuel_L);
		// Fire drops the first tank; after a one-second settle, the second must lose exactly
		// flowRate litres over the next second.
		tanks[0].SendMessage("Fire");
		Host.Run(1f);
		float before = tanks[1].currentFuel_L;
		Host.Run(1f);
		Assert.Equal(fuel.flowRate_L_per_second, before - tanks[1].currentFuel_L, 2);
	}

	[Fact]
	public void BlackoutDarkensPastTheProfileMaxGRedoutUnderNegativeGAndEachPassAddsGGain()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		GlobalNetwork.isNoBlackOut = false;
		// Saved so it can be put back at the end, with the other statics changed here.
		float profileG = GlobalPilotProfile.profileMaxG;
		GlobalPilotProfile.profileMaxG = 4f;
		GlobalPilotProfile.gGainFactor = 0.01f;
		GlobalGameSession.gGain = 0f;
		new GameObject("Plane").tag = "Player";
		GameObject go = new GameObject("BlackOut");
		// Inactive while its components and renderers are set, so the controller wakes with them
		// in place.
		go.SetActive(false);
		go.transform.SetParent(new GameObject("Cockpit").transform);
		AudioSource sound = go.AddComponent<AudioSource>();
		BlackOutRedOutController fx = go.AddComponent<BlackOutRedOutController>();
		fx.renderer1 = go.AddComponent<MeshRenderer>();
		fx.renderer3 = new GameObject("Outer").AddComponent<MeshRenderer>();
		go.SetActive(true);
		Host.Step();

		// 5 G is 1 G past the profile's 4 G.
		GlobalGameSession.gLoad = 5f;    // as the G-meter publishes it
		Host.Run(10f);
		Assert.InRange(fx.alfa, 0.9f, 0.93f);    // 1 - e^-2.5
		Assert.True(fx.renderer1.enabled);
		Assert.False(BlackOutRedOutController.showHUD);
		Assert.Equal(0.3f, go.transform.localScale.x, 3);
		// The outer renderer's colour and the sound's volume both follow the darkness alfa.
		Assert.Equal(new Color(0f, 0f, 0f, fx.alfa), fx.renderer3.material.color);
		Assert.Equal(fx.alfa, sound.volume, 2);
		Assert.Equal(0.01f, PlayerPrefs.GetFloat("gGain"), 4);    // once for the whole pass

		// Negative G turns the overlay red instead of black, reaching the same 0.9–0.93 level in
		// the red channel.
		GlobalGameSession.gLoad = -1.5f;
		Host.Run(10f);
		Assert.InRange(fx.renderer1.material.color.r, 0.9f, 0.93f);
		// Returning to 5 G after the red-out counts as a new pass, so gGain grows by another 0.01,
		// to 0.02, within one step.
		GlobalGameSession.gLoad = 5f;    // a second pass
		Host.Step();
		Assert.Equal(0.02f, GlobalGameSession.gGain, 4);

		GlobalGameSession.gLoad = 0f;
		// At 0 G the overlay fades out within 20 s and the HUD comes back.
		Host.Run(20f);
		Assert.False(fx.renderer1.enabled);
		Assert.True(BlackOutRedOutController.showHUD);

		GlobalNetwork.isNoBlackOut = true;    // the option switches the whole overlay off
		GameObject off = new GameObject("Off");
		off.AddComponent<AudioSource>();
		off.transform.SetParent(new GameObject("Cockpit2").transform);
		// With the option on, adding the controller switches its parent cockpit off at once,
		// without a step.
		off.AddComponent<BlackOutRedOutController>();
		Assert.False(off.transform.parent.gameObject.activeSelf);
		GlobalNetwork.isNoBlackOut = false;
		GlobalPilotProfile.profileMaxG = profileG;
		GlobalGameSession.gGain = 0f;
	}
}
