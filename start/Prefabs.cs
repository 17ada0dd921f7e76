// The gameplay scene and the prefabs the game loads by name, as the editor would hold them:
// objects, the game's own components and their inspector values. No behaviour of its own.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder adds the game's components to new objects and sets their references and values
/// directly. PropFighter, Jet and Helicopter return the root they filled, Hud returns its
/// AdvancedTouchControlController, and GameplayScene builds the whole scene, calling Hud and
/// PropFighter itself.
/// </summary>
public static class Prefabs
{
	/// <summary>
	/// Folder of the player aircraft: GameplayScene builds P51D at PlayerPath + "P51D" and hands
	/// this folder and that name to PlayerManagerNET.
	/// </summary>
	public const string PlayerPath = "MainPrefabs/Aircrafts/Players/";
	public const string TerrainPath = "Terrains/";
	/// <summary>
	/// The same name goes to the terrain built in GameplayScene and to
	/// TestEnvPresetManager.terrainPrefabName, so the preset names the terrain that is built.
	/// </summary>
	public const string TerrainName = "Terrain_Test_Valley";
	public const string MissionPath = "Missions/";
	/// <summary>
	/// The preset gets this bare name, while the network prefab is built under Aircraft +
	/// "_network", that is "P51D_player_network".
	/// </summary>
	public const string Aircraft = "P51D_player";

	/// <summary>
	/// Parents first and then sets localPosition, so (x, y, z) is measured in the parent's space:
	/// Child(root, "Tail", 0, 0, -5f) sits 5 units behind the root along its z axis.
	/// </summary>
	static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Adds an Animation with one empty 10-second clip per name, each stored under its own name, so
	/// a lookup such as pa.propAnimation["spin"] finds the clip given here as "spin".
	/// </summary>
	static Animation Anim(GameObject go, params string[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string c in clips)
			a.AddClip(new AnimationClip { name = c, length = 10f }, c);
		return a;
	}

	/// <summary>
	/// Makes a rotated child at (x, 0, z) holding a SimAirfoil bound to the aircraft and
	/// atmosphere, with area as its wingArea; the callers put the profile component on the parent.
	/// </summary>
	static SimAirfoil Airfoil(GameObject parent, string name, SimAircraft acf, SimAtmosphere atm, float area, float x, float z, Vector3 euler)
	{
		GameObject go = Child(parent, name, x, 0, z);
		go.transform.localEulerAngles = euler;
		SimAirfoil a = go.AddComponent<SimAirfoil>();
		a.aircraft = acf;
		a.atmosphere = atm;
		a.wingArea = area;
		return a;
	}

	// The in-flight touch controls, status text and main camera that the aircraft's parts look up.
	public static AdvancedTouchControlController Hud()
	{
		// Kept inactive while it is filled: components added to an inactive object get Awake and
		// OnEnable only when it is activated at the end, by which time every reference below is
		// set.
		GameObject ui = new GameObject("UI_InFlight");
		ui.SetActive(false);
		StatTextManager stat = Child(ui, "StatText").AddComponent<StatTextManager>();
		stat.textStatText = stat.gameObject.AddComponent<Text>();
		stat.aud = stat.gameObject.AddComponent<AudioSource>();

		BasicTouchControlManager basic = Child(ui, "TouchControls").AddComponent<BasicTouchControlManager>();
		GameObject advGo = Child(basic.gameObject, "AdvancedTouch");
		AdvancedTouchControlController adv = advGo.AddComponent<AdvancedTouchControlController>();
		basic.advTouchControl = adv;
		basic.flirScreen = Child(ui, "FLIR");
		basic.panelBombSight = Child(ui, "BombSight");
		basic.buttonChat = Child(ui, "Chat").AddComponent<Button>();
		basic.buttonNextAircraft = Child(ui, "NextAircraft").AddComponent<Button>();
		basic.buttonNextGND = Child(ui, "NextGND").AddComponent<Button>();
		basic.textSCORE = Child(ui, "Score").AddComponent<Text>();
		basic.opticalSights = new GameObject[0];

		adv.statsTextManager = stat;
		adv.sldThrottle = Child(advGo, "Throttle").AddComponent<Slider>();
		adv.sldThrottle.gameObject.AddComponent<UISliderLock>().targetSlider = adv.sldThrottle;
		adv.sldRudder = Child(advGo, "Rudder").AddComponent<Slider>();
		// With the slider's default maximum of 1, the rudder spans -1 to 1 while the other sliders
		// keep 0 to 1.
		adv.sldRudder.minValue = -1f;
		adv.sldEjectL = Child(advGo, "EjectL").AddComponent<Slider>();
		adv.sldEjectR = Child(advGo, "EjectR").AddComponent<Slider>();
		adv.sldEjectL.value = adv.sldEjectR.value = 1f;
		adv.vehicle_joystickController = Child(advGo, "Joystick").AddComponent<JoystickController>();
		adv.textHealthPercent = Child(advGo, "Health").AddComponent<Text>();
		adv.textFuelPercent = Child(advGo, "Fuel").AddComponent<Text>();
		adv.textTHRPercent = Child(advGo, "THR").AddComponent<Text>();
		adv.textSPEED = Child(advGo, "SPEED").AddComponent<Text>();
		adv.textALT = Child(advGo, "ALT").AddComponent<Text>();
		adv.textWEAPON = Child(advGo, "WEAPON").AddComponent<Text>();
		adv.textFLAPS = Child(advGo, "FLAPS").AddComponent<Text>();
		adv.infoPanelFuel = Child(advGo, "InfoFuel");
		adv.infoPanelSPEED = Child(advGo, "InfoSpeed");
		adv.infoPanelALT = Child(advGo, "InfoAlt");
		adv.infoPanelTHR = Child(advGo, "InfoThr");
		adv.infoPanelHealth = Child(advGo, "InfoHealth");
		adv.panel_Airplane = Child(advGo, "PanelAirplane");
		adv.panel_Vehicle = Child(advGo, "PanelVehicle");
		adv.btnViewScope = Child(advGo, "Scope").AddComponent<Button>();
		adv.buttonHook = Child(advGo, "Hook").AddComponent<Button>();
		adv.buttonGear = Child(advGo, "Gear").AddComponent<Button>();
		adv.buttonGear.gameObject.AddComponent<Image>();
		adv.buttonAuto = Child(advGo, "Auto").AddComponent<Button>();
		adv.buttonJettison = Child(advGo, "Jettison").AddComponent<Button>();
		adv.buttonWeapon = Child(advGo, "Weapon").AddComponent<Button>();
		adv.buttonView = Child(advGo, "View").AddComponent<Button>();
		adv.buttonCalibrate = Child(advGo, "Calibrate").AddComponent<Button>();

		GameObject cam = Child(ui, "Main Camera");
		// The MainCamera tag makes this the camera Camera.main returns.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		ui.SetActive(true);
		return adv;
	}

	// A propeller fighter: 3.5 t empty, 21.6 m² of NACA 2412 wing, 1490 hp through a piston-driven prop.
	public static GameObject PropFighter(string path)
	{
		GameObject root = Host.NewPrefab(path);
		// AIGunner with ignore_player skips every collider whose root carries this tag, so this
		// aircraft and the jet are left alone by such gunners, while the untagged helicopter is
		// not.
		root.tag = "Player";
		Rigidbody rb = root.AddComponent<Rigidbody>();
		rb.mass = 3500f;
		rb.angularDrag = 1.5f;
		root.AddComponent<BoxCollider>().size = new Vector3(11.3f, 2f, 9.8f);
		SimAircraft acf = root.AddComponent<SimAircraft>();
		acf.myRigid = rb;
		acf.stallSpeed = 45f;
		acf.topSpeed_kmh = 700f;
		acf.bodyDragCo = 0.01f;
		acf.maxAOA = 16f;
		SimAtmosphere atm = root.AddComponent<SimAtmosphere>();
		atm.aircraft = acf;
		SimAircraftControl ctl = root.AddComponent<SimAircraftControl>();
		ctl.aircraft = acf;
		ctl.bankGain = 5f;
		ctl.pitchGain = 5f;
		ctl.AilInputGain = -2000f;
		root.AddComponent<SnapOnTerrain>().startForwardSpeed = 100f;
		// parentNETManager is left unset, and while it stays so StateSyncNET.Send drops every
		// message the aircraft's parts raise.
		root.AddComponent<StateSyncNET>();
		AnimationMixer mix = root.AddComponent<AnimationMixer>();
		mix.target = Anim(root, "elevator", "aileron", "throttle", "rudder", "gear", "flaps", "canopy", "steering");
		mix.acfRig = rb;
		mix.aircraft = acf;
		mix.aircraftControl = ctl;
		mix.hasGear = mix.hasFlaps = mix.hasCanopy = mix.hasSteering = true;
		mix.suspensionClipNames = new string[0];
		mix.suspensionAnimators = new SuspensionAnimator[0];

		GameObject wings = Child(root, "Wings");
		wings.AddComponent<SimNACA_2412>();
		// 0.5° incidence and 5° dihedral each side.
		SimAirfoil wl = Airfoil(wings, "WingLeft", acf, atm, 10.8f, -2.5f, 0f, new Vector3(-0.5f, 0f, -5f));
		// The two 10.8 m² halves give the 21.6 m² total; the right half mirrors the left in x (2.5
		// against -2.5) and in the sign of its z rotation.
		SimAirfoil wr = Airfoil(wings, "WingRight", acf, atm, 10.8f, 2.5f, 0f, new Vector3(-0.5f, 0f, 5f));
		// The left wing is alphaProbe as well as the left aileron; the right wing is only the
		// right aileron.
		acf.alphaProbe = wl;
		ctl.ailLeft = wl;
		ctl.ailRight = wr;
		foreach (SimAirfoil w in new[] { wl, wr })
		{
			SimWingFlex flex = w.gameObject.AddComponent<SimWingFlex>();
			flex.airfoil = w;
			flex.wingJoint = Child(w.gameObject, "WingMesh").transform;
			// Only the right wing's flex is reversed; both use the same 0.05 bendFactor and a
			// WingMesh child as their joint.
			flex.reverse = w == wr;
			flex.bendFactor = 0.05f;
		}
		GameObject tail = Child(root, "Tail", 0, 0, -5f);
		tail.AddComponent<SimNACA_plate>().extAirfoils = new SimAirfoil[0];
		ctl.eleLeft = Airfoil(tail, "Stabilizer", acf, atm, 4f, 0, 0, Vector3.zero);
		// The fin is the stabilizer's setup turned 90° about the forward z axis, with 1.5 m²
		// against the stabilizer's 4.
		ctl.rudder = Airfoil(tail, "Fin", acf, atm, 1.5f, 0, 0, new Vector3(0, 0, 90f));

		GameObject engineGo = Child(root, "Engine", 0, 0, 3f);
		SimTurbineEngine eng = engineGo.AddComponent<SimTurbineEngine>();
		eng.aircraftControl = ctl;
		eng.simAtmosphere_piston_only = atm;
		// The chained assignment sets all three flags true; this turbine component runs as a
		// piston engine, with RPM between 600 and 3000.
		eng.isPistonEngine = eng.useThrottle = eng.engineON = true;
		eng.engineMaxRPM = 3000f;
		eng.engineMinRPM = 600f;
		SimPropThrust prop = engineGo.AddComponent<SimPropThrust>();
		prop.atmosphere = atm;
		prop.turbineEngine = eng;
		prop.aircraft = acf;
		prop.enginePowerHP = 1490f;
		SimEngineExhaustTemp egt = engineGo.AddComponent<SimEngineExhaustTemp>();
		egt.simAircraft = acf;
		egt.turbineEngine = eng;
		GameObject propGo = Child(engineGo, "Prop");
		SimPropAnimation pa = propGo.AddComponent<SimPropAnimation>();
		pa.aircraft = acf;
		pa.propEngine = eng;
		pa.propAnimation = Anim(propGo, "spin");
		// The clip is fetched by the same "spin" name Anim stored it under; any other name would
		// return no state and throw on .clip.
		pa.propAnimationClip = pa.propAnimation["spin"].clip;
		pa.propSpinRender = new Renderer[] { Child(propGo, "Disc").AddComponent<MeshRenderer>() };
		pa.propStaticRender = new Renderer[] { Child(propGo, "Blades").AddComponent<MeshRenderer>() };
		// The prop's own MeshFilter, added here, is what the damage component gets as meshProp.
		propGo.AddComponent<SimEnginePropDamage>().meshProp = propGo.AddComponent<MeshFilter>();

		SimFuelConsumption fuel = root.AddComponent<SimFuelConsumption>();
		fuel.simPropThrust = prop;
		fuel.simTurbineEngine = eng;
		fuel.aircraftRigid = rb;
		fuel.dropTankRacks = new GameObject[0];
		fuel.maxIntFuel = 1000f;
		fuel.TSFC = fuel.TSFC_wet = 0.5f;
		fuel.flowRate_idle_kg_per_hour = 40f;

		SimLandingGear gear = Child(root, "Gear").AddComponent<SimLandingGear>();
		gear.animationMixer = mix;
		acf.simLandingGear = gear;
		// Two main wheels mirrored at x = -1.8 and 1.8, 1.5 below and 0.5 ahead of the root, each
		// with its own WheelCollider and brake; the name follows the sign of x.
		foreach (float x in new[] { -1.8f, 1.8f })
		{
			GameObject w = Child(gear.gameObject, x < 0 ? "WheelL" : "WheelR", x, -1.5f, 0.5f);
			WheelBrake wb = w.AddComponent<WheelBrake>();
			wb.aircraft = acf;
			wb.aircraftControl = ctl;
			wb.wc = w.AddComponent<WheelCollider>();
		}
		// The tail wheel sits 4.5 behind and 0.8 below the root and is the one that steers.
		GameObject tw = Child(gear.gameObject, "WheelTail", 0, -0.8f, -4.5f);
		WheelColliderSteering steer = tw.AddComponent<WheelColliderSteering>();
		steer.wheelCollider = tw.AddComponent<WheelCollider>();
		steer.animationMixer = mix;
		gear.gearGOs = new[] { gear.gameObject };

		SimFlaps flaps = Child(root, "Flaps").AddComponent<SimFlaps>();
		flaps.aircraft = acf;
		flaps.animationMixer = mix;
		flaps.airfoils = new[] { wl, wr };
		// The flaps act on both wings and also get the stabilizer as their elevator.
		flaps.elevator = ctl.eleLeft;
		flaps.flapsSoundSource = flaps.gameObject.AddComponent<AudioSource>();

		SimAutoCanopy canopy = Child(root, "Canopy").AddComponent<SimAutoCanopy>();
		canopy.aniMixer = mix;
		canopy.acf = acf;

		GameObject apGo = Child(root, "AutoPilot");
		SimPlaneAutoPilot ap = apGo.AddComponent<SimPlaneAutoPilot>();
		ap.simAircraft = acf;
		ap.simAircraftControl = ctl;
		ap.TFR_Radar = apGo.AddComponent<TFR_Display>();
		// TFR_Display.Update reads aircraft.altitude even while inactive, so without this it would
		// throw a NullReferenceException every frame.
		ap.TFR_Radar.aircraft = acf;
		ap.gainPitch = 0.02f;
		return root;
	}

	// A jet fighter for the tests: turbine with afterburner, airbrake and spoilers.
	public static GameObject Jet(string path)
	{
		GameObject root = Host.NewPrefab(path);
		root.tag = "Player";
		Rigidbody rb = root.AddComponent<Rigidbody>();
		rb.mass = 9500f;
		root.AddComponent<BoxCollider>().size = new Vector3(11f, 3f, 15f);
		SimAircraft acf = root.AddComponent<SimAircraft>();
		acf.myRigid = rb;
		acf.stallSpeed = 70f;
		acf.bodyDragCo = 0.005f;
		SimAtmosphere atm = root.AddComponent<SimAtmosphere>();
		atm.aircraft = acf;
		SimAircraftControl ctl = root.AddComponent<SimAircraftControl>();
		ctl.aircraft = acf;
		ctl.bankGain = 5f;
		ctl.pitchGain = 5f;
		ctl.AilInputGain = -2000f;
		AnimationMixer mix = root.AddComponent<AnimationMixer>();
		mix.target = Anim(root, "elevator", "aileron", "throttle", "rudder", "airbrakes", "spoilers", "canopy");
		mix.acfRig = rb;
		mix.aircraft = acf;
		mix.aircraftControl = ctl;
		mix.hasAirbrakes = mix.hasSpoilers = mix.hasCanopy = true;
		mix.suspensionClipNames = new string[0];
		mix.suspensionAnimators = new SuspensionAnimator[0];

		// Each wing gets its own parent with its own profile component, a right-hand one for the
		// right side, unlike PropFighter's single shared Wings object.
		GameObject wingL = Child(root, "WingLeft64215");
		wingL.AddComponent<SimNACA_64215>();
		SimAirfoil wl = Airfoil(wingL, "WingLeft", acf, atm, 14f, -3f, 0f, new Vector3(-1f, 0, 0));
		GameObject wingR = Child(root, "WingRight64215");
		wingR.AddComponent<SimNACA_64215_right>();
		SimAirfoil wr = Airfoil(wingR, "WingRight", acf, atm, 14f, 3f, 0f, new Vector3(-1f, 0, 0));
		acf.alphaProbe = wl;
		ctl.ailLeft = wl;
		ctl.ailRight = wr;
		GameObject tail = Child(root, "Tail", 0, 0, -6f);
		tail.AddComponent<SimNACA_TsAGI_S12>();
		ctl.eleLeft = Airfoil(tail, "Stabilizer", acf, atm, 6f, 0, 0, Vector3.zero);
		GameObject fin = Child(root, "FinHQ", 0, 0, -6f);
		fin.AddComponent<SimHQ_2512>();
		ctl.rudder = Airfoil(fin, "Fin", acf, atm, 4f, 0, 0, new Vector3(0, 0, 90f));

		GameObject engineGo = Child(root, "Engine", 0, 0, -4f);
		SimTurbineEngine eng = engineGo.AddComponent<SimTurbineEngine>();
		eng.aircraftControl = ctl;
		// isPistonEngine is not set, unlike PropFighter, and thrust comes from SimJetThrust rather
		// than a propeller.
		eng.useThrottle = eng.engineON = true;
		SimJetThrust jet = engineGo.AddComponent<SimJetThrust>();
		jet.atmosphere = atm;
		jet.turbineEngine = eng;
		jet.aircraft = acf;
		jet.RPM_Thurst_Ratio = 5f;
		SimFuelConsumption fuel = root.AddComponent<SimFuelConsumption>();
		fuel.simJetThrust = jet;
		fuel.simTurbineEngine = eng;
		fuel.aircraftRigid = rb;
		// The one rack is a Pylons child; the two drop tanks are made below as its children at x =
		// -2 and 2, 1 below it.
		fuel.dropTankRacks = new GameObject[] { Child(root, "Pylons") };
		fuel.maxIntFuel = 3000f;
		fuel.flowRate_idle_kg_per_hour = 300f;
		foreach (float x in new[] { -2f, 2f })
			Child(fuel.dropTankRacks[0], "DropTank", x, -1f, 0).AddComponent<SimFuelDropTank>();

		SimAutoAirBrake brake = Child(root, "Airbrake").AddComponent<SimAutoAirBrake>();
		brake.animationMixer = mix;
		brake.aircraftControl = ctl;
		brake.aircraft = acf;
		acf.simAutoAirbrake = brake;
		SimAutoSpoilers spoilers = Child(root, "Spoilers").AddComponent<SimAutoSpoilers>();
		spoilers.animationMixer = mix;
		spoilers.aircraftControl = ctl;
		spoilers.airfoils = new[] { wl, wr };
		SimAutoTrim trim = Child(root, "Trim").AddComponent<SimAutoTrim>();
		trim.eleAirfoil = ctl.eleLeft;
		return root;
	}

	// A light helicopter for the tests: turbine, main and tail rotor, hover autopilot.
	public static GameObject Helicopter(string path)
	{
		GameObject root = Host.NewPrefab(path);
		Rigidbody rb = root.AddComponent<Rigidbody>();
		rb.mass = 2500f;
		rb.angularDrag = 2f;
		root.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 12f);
		SimAircraft acf = root.AddComponent<SimAircraft>();
		acf.myRigid = rb;
		acf.isHeli = true;
		SimAtmosphere atm = root.AddComponent<SimAtmosphere>();
		atm.aircraft = acf;
		SimAircraftControl ctl = root.AddComponent<SimAircraftControl>();
		ctl.aircraft = acf;
		// The autopilot's throttle is read by the rotor in the same frame: it runs first.
		SimHeliAutoPilot ap = Child(root, "AutoPilot").AddComponent<SimHeliAutoPilot>();
		ap.simAircraft = acf;
		ap.simAircraftControl = ctl;
		GameObject engineGo = Child(root, "Engine", 0, 1f, 0);
		SimTurbineEngine eng = engineGo.AddComponent<SimTurbineEngine>();
		eng.aircraftControl = ctl;
		eng.engineON = true;
		eng.engineMaxRPM = 3000f;
		GameObject rotorGo = Child(root, "MainRotor", 0, 2f, 0);
		SimHeliRotor rotor = rotorGo.AddComponent<SimHeliRotor>();
		rotor.atmosphere = atm;
		rotor.aircraftControl = ctl;
		rotor.aircraft = acf;
		rotor.heliEngine = eng;
		rotor.rotorsAnimation = Anim(rotorGo, "rotor");
		rotor.rotorsAnimationClip = rotor.rotorsAnimation["rotor"].clip;
		rotor.rotorSpinRender = new Renderer[] { Child(rotorGo, "Disc").AddComponent<MeshRenderer>() };
		rotor.rotorStaticRender = new Renderer[] { Child(rotorGo, "Blades").AddComponent<MeshRenderer>() };
		rotor.max_Rotor_Force = 40000f;
		return root;
	}

	// The gameplay scene: sea level, terrain prefab, spawn spots, the session objects, cameras and
	// the in-flight UI.
	public static void GameplayScene()
	{
		// A tagged marker left at the world origin.
		new GameObject("SeaLevel").tag = "SeaLevel";
		new GameObject("CloudData").AddComponent<VelnodexCloudDataSaveRestoreManager>();

		GameObject terrain = Host.NewPrefab(TerrainPath + TerrainName);
		BoxCollider ground = terrain.AddComponent<BoxCollider>();
		ground.size = new Vector3(20000f, 20f, 20000f);
		// Centred 90 up and 20 thick, the box's top face is at y = 100, and it spans 10 km each
		// way from the terrain object's origin.
		ground.center = new Vector3(0, 90f, 0);
		// Layer 8 is one of the two ground layers in the 272 mask that SuspensionAnimator and
		// TFR_Display cast against, so their rays hit this box.
		terrain.layer = 8;
		Host.NewPrefab(MissionPath + "default");    // the mission of a random map: nothing in it

		// Aircraft + "_network" makes "P51D_player_network", which carries a PhotonView beside its
		// PlayerManagerNET.
		GameObject net = Host.NewPrefab(Aircraft + "_network");
		net.AddComponent<PhotonView>();
		PlayerManagerNET pm = net.AddComponent<PlayerManagerNET>();
		pm.playerPrefabPath = PlayerPath;
		pm.playerPrefabName = "P51D";
		// Built at PlayerPath + "P51D", that is "MainPrefabs/Aircrafts/Players/P51D", the path and
		// name given to the manager just above.
		PropFighter(PlayerPath + "P51D");

		GameObject spot = new GameObject("side_1_easy_land_fighter");
		spot.tag = "spawnSpot";
		// 1100 up puts the spot 1000 above the ground box's top at 100, and 2000 behind the origin
		// along z; its name holds the same side 1 and land_fighter the preset below uses.
		spot.transform.position = new Vector3(0, 1100f, -2000f);
		spot.AddComponent<SpawnSpotScript>();

		AdvancedTouchControlController adv = Hud();
		GameObject loading = new GameObject("LoadingPanel"), inFlight = new GameObject("InFlightPanel");
		GameObject roomSelect = new GameObject("RoomSelectPanel"), unclickable = new GameObject("UnClickablePanel");
		GameObject map = new GameObject("MapPanel");

		GameObject camRoot = new GameObject("CameraManager");
		// Inactive while the three controllers are added, so the components here get Awake and
		// OnEnable only after cameraControllers is filled.
		camRoot.SetActive(false);
		camRoot.tag = "CamManager";
		CameraManager cams = camRoot.AddComponent<CameraManager>();
		cams.cameraControllers = new CameraController[3];
		string[] views = { "CockpitCam", "ChaseCam", "OutsideCam" };
		for (int i = 0; i < 3; i++)
		{
			GameObject c = new GameObject(views[i]);
			c.transform.SetParent(camRoot.transform);
			c.AddComponent<Camera>();
			cams.cameraControllers[i] = c.AddComponent<CameraController>();
		}
		// The chained assignment hands all four quality levels the very same array, so changing an
		// element through one field changes it for all.
		cams.shadowDistance_simple = cams.shadowDistance_good = cams.shadowDistance_beautiful = cams.shadowDistance_fantastic = new[] { 50, 150, 300 };
		adv.cameraManager = cams;
		camRoot.SetActive(true);

		GameObject gm = new GameObject("GameManager");
		// Inactive while filled: none of these components wakes before all of them and their
		// references exist.
		gm.SetActive(false);
		TestEnvPresetManager preset = gm.AddComponent<TestEnvPresetManager>();
		preset.terrainPrefabName = TerrainName;
		preset.aircraftNetworkPrefabName = Aircraft;
		preset.aircraftType = "land_fighter";
		preset.playerSide = 1;
		preset.missionPrefabName = "default";
		preset.available_location_list = new string[0];
		preset.alwaysActive = true;
		GameManager game = gm.AddComponent<GameManager>();
		game.cameraManager = cams;
		gm.AddComponent<GameManagerNET>();
		GameManagerNETSurvival survival = gm.AddComponent<GameManagerNETSurvival>();
		survival.uiLoadingPanel = loading;
		survival.uiInFlightPanel = inFlight;
		survival.uiRoomSelectPanel = roomSelect;
		survival.unClickablePanel = unclickable;
		survival.mapPanel = map;
		gm.AddComponent<PhotonView>();
		gm.AddComponent<SpawnSpotManagerNET>();
		TerrainLoader loader = gm.AddComponent<TerrainLoader>();
		loader.gameManager = game;
		loader.terrainPath = TerrainPath;
		// missionPath plus the selected name gives, for "default", "Missions/default", the empty
		// mission prefab built above.
		gm.AddComponent<MissionLoader>().missionPath = MissionPath;
		gm.SetActive(true);
	}
}
