/*
 * Builds small single-player scenes for mission loading, a timed training, AI flight and the
 * carrier catapult, then checks them over time. Each test resets Host and wires components by hand
 * on inactive objects. It activates them, advances with Host.Run or Host.Step, and asserts the
 * state reached. The scene builders Child, Aircraft, Controls, SeaAndGround and Target come from
 * SensorTests through the static using. WorldOpsTests.Env keeps the list of texts the scripts
 * display.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SensorTests;

// The offline mission, AI and carrier joins: the selected mission loads after the
// terrain, the gunnery training times out, an offline AI takes off, the bomber releases on its run,
// and the engine's full power launches the catapult.
public class MissionJoinTests
{
	[Fact]
	public void TrainingsMissionIsLoadedUnderTheGameManagerAndStartedOnceTheTerrainIsIn()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		// Starting the gunnery training from the menu component selects the mission. The prefab
		// registered below carries the training's name under the Missions path.
		new GameObject("Menu").AddComponent<TrainingManager>().Start_Training_Aerial_Gunnery();
		PhotonNetwork.offlineMode = true;
		// TerrainLoader looks for a prefab under its terrainPath with the name held in
		// Global.TerrainPrefabName, so one must exist there.
		Host.NewPrefab("Terrains/" + Global.TerrainPrefabName);
		GameObject prefab = Host.NewPrefab("Missions/Training_Midway_AerialGunnery");
		Mission1 briefing = prefab.AddComponent<Mission1>();
		// The mission's groups are children of the prefab. That lets the test see Fighters stay
		// inactive until the briefing starts.
		briefing.Fighters = Child(prefab, "Fighters");
		briefing.Helis = Child(prefab, "Helis");
		briefing.Troops = Child(prefab, "Troops");

		GameObject gm = new GameObject("GameManager");
		// Inactive until the loaders and the game manager are all wired, so their start-up code
		// sees the paths and references.
		gm.SetActive(false);
		WorldOpsTests.Env env = gm.AddComponent<WorldOpsTests.Env>();
		TerrainLoader terrain = gm.AddComponent<TerrainLoader>();
		terrain.gameManager = gm.AddComponent<GameManager>();
		// The GameManager is only a reference for TerrainLoader here, so it is disabled and does
		// not run on its own.
		terrain.gameManager.enabled = false;
		terrain.terrainPath = "Terrains/";
		gm.AddComponent<MissionLoader>().missionPath = "Missions/";
		gm.SetActive(true);
		gm.BroadcastMessage("LoadTerrainNow");    // as GameManagerNETSurvival does in the room

		// After 2.1 s the terrain and the mission are in, and the mission sits under the game
		// manager. Its briefing has not yet activated the fighters.
		Host.Run(2.1f);
		Mission1 mission = Object.FindObjectOfType<Mission1>();
		Assert.NotNull(mission);
		Assert.Same(gm.transform, mission.transform.parent);
		Assert.False(mission.Fighters.activeSelf);
		Host.Run(3f);    // MissionStart: briefing after 3 s
		Assert.True(mission.Fighters.activeSelf);
		Assert.Contains("This HQ, welcome to your first mission.", env.texts);
	}

	[Fact]
	public void TwoKillsEndTheGunneryTrainingAsFailedAfter90Seconds()
	{
		Host.Reset();
		// NaviText.isBusy and the kill count are static, so they are set here rather than carried
		// over from an earlier test.
		NaviText.isBusy = false;
		GlobalGameSession.my_Air_kills = 2;
		WorldOpsTests.Env env = new GameObject("FlightEnvironment").AddComponent<WorldOpsTests.Env>();
		new GameObject("Plane").tag = "Player";
		Child(env.gameObject, "Gunnery").AddComponent<TutorialAerialGunner>();

		Host.Run(95.5f);    // player seen at 1 s, briefing and "Start now!" at 6 s
		Assert.Contains("Start now!", env.texts);
		Assert.DoesNotContain("Time is up.", env.texts);
		Host.Run(1f);
		// The last three texts must be exactly these, in this order, one second after "Start now!"
		// was still not followed by the timeout.
		Assert.Equal(new[] { "Time is up.", "Objective failed!", "Mission aborted!" }, env.texts.GetRange(env.texts.Count - 3, 3));
		// Put back to zero so later tests do not start with two air kills.
		GlobalGameSession.my_Air_kills = 0;
	}

	[Fact]
	public void OfflineAiKeepsItsTakeOffSetPointsAndClimbsOut()
	{
		Host.Reset();
		// Offline play, which the take-off action starts half a second in.
		Global.playOnlineMode = false;
		SeaAndGround();
		GameObject root = new GameObject("AI");
		// The AI root stays inactive until the autopilot, brain and take-off action are linked.
		root.SetActive(false);
		root.AddComponent<AircraftMasterSetting>();
		GameObject plane = Child(root, "Plane");
		SimAircraft acf = Aircraft(plane, new Vector3(0f, 61f, 0f), 0f);
		SimPlaneAutoPilot ap = plane.AddComponent<SimPlaneAutoPilot>();
		ap.simAircraft = acf;
		ap.simAircraftControl = Controls(plane);
		GameObject brainGo = Child(plane, "Brain");
		ActionController brain = brainGo.AddComponent<ActionController>();
		GameObject takeOffGo = Child(brainGo, "TakeOff");
		// The take-off action starts inactive. The brain receives it through pilotActions and is
		// expected to switch it on.
		takeOffGo.SetActive(false);
		ActionTakeOff takeOff = takeOffGo.AddComponent<ActionTakeOff>();
		takeOff.aircraft = acf;
		takeOff.autopilot = ap;
		takeOff.controls = ap.simAircraftControl;
		brain.pilotActions = new[] { takeOffGo };
		root.SetActive(true);

		Host.Run(1f);    // past the 0.5 s offline start
		Assert.True(ap.activate_auto_pilot);
		Assert.Equal(takeOff.takeoffSpeed, ap.setAirSpeed);
		// The altitude set point must lie above the current altitude plus the level-off height, so
		// the aircraft is told to climb.
		Assert.True(ap.setASL > acf.altitude + takeOff.levelOffAlt_AGL);
		Assert.Equal(1f, ap.simAircraftControl.inputThrottle);
		Assert.True(ap.simAircraftControl.inputEle < 0f);    // pulling up
	}

	[Fact]
	public void BomberKeepsItsBombsOnItsRouteAndReleasesOnItsRun()
	{
		Host.Reset();
		SeaAndGround();
		// The smoke is the only target, and it carries the USASmoke tag.
		Target("Smoke", new Vector3(2000f, 0.5f, 4000f), 12).tag = "USASmoke";
		GameObject root = new GameObject("Bomber");
		root.SetActive(false);
		GameObject plane = Child(root, "Plane");
		SimPlaneAutoPilot ap = plane.AddComponent<SimPlaneAutoPilot>();
		ap.simAircraft = Aircraft(plane, new Vector3(0f, 800f, 0f), 120f);
		ap.simAircraftControl = Controls(plane);
		AI_FixedWing_Aircraft flight = plane.AddComponent<AI_FixedWing_Aircraft>();
		flight.aircraft = ap.simAircraft;
		flight.autopilot = ap;
		GameObject route = new GameObject("Route");
		WayPoint wp0 = Child(route, "WP0", new Vector3(0f, 800f, 100f)).AddComponent<WayPoint>();
		// The two waypoints point at each other, so the route loops WP0, WP1, WP0 for as long as
		// the bomber searches.
		WayPoint wp1 = Child(route, "WP1", new Vector3(-3000f, 900f, -1000f)).AddComponent<WayPoint>();
		wp0.nextWP = wp1.gameObject;
		wp1.nextWP = wp0.gameObject;
		flight.tTarget = wp0.transform;
		AI_Bomber bomber = plane.AddComponent<AI_Bomber>();
		bomber.AI_aircraft = flight;
		// The mask 1 << 12 (4096) selects only layer 12, the number passed to Target for the
		// smoke.
		bomber.targetLayer.value = 1 << 12;
		bomber.tWaypoint = route.transform;
		bomber.tResumeWaypoint = wp0.transform;
		bomber.tBombingWP = Child(plane, "BombingWP").transform;
		// The initial point is a child of the bombing waypoint, placed 3000 m behind the start
		// along z at the cruise height.
		bomber.tBombInitialPoint = Child(bomber.tBombingWP.gameObject, "IP", new Vector3(0f, 800f, -3000f)).transform;
		// The probe on the bomb bay records the messages it receives, so an empty list means no
		// release.
		Probe bay = Child(plane, "BombBay").AddComponent<Probe>();
		root.SetActive(true);

		Host.Run(1.5f);    // WP0 passed while searching: on to WP1
		Assert.Same(wp1.transform, flight.tTarget);
		Assert.Empty(bay.got);
		Host.Run(5f);    // the smoke found: on the bomb run
		Assert.Same(bomber.tBombInitialPoint, flight.tTarget);
		// Moving the plane onto the initial point puts it on the run, and 1.5 s later exactly one
		// Fire has reached the bay.
		plane.transform.position = bomber.tBombInitialPoint.position;
		Host.Run(1.5f);
		Assert.Equal(new[] { "Fire" }, bay.got);
	}

	[Fact]
	public void FullThrottleOnTheCatapultLaunches()
	{
		Host.Reset();
		GameObject chatGo = new GameObject("Chat");
		chatGo.AddComponent<AudioSource>();
		// The chat component collects the messages shown, which is where the catapult's "MAX
		// POWER!" prompt is read.
		ChatBraretia chat = chatGo.AddComponent<ChatBraretia>();
		chat.chatText = chatGo.AddComponent<Text>();
		GameObject catGo = new GameObject("Cat");
		catGo.SetActive(false);
		BoxCollider track = catGo.AddComponent<BoxCollider>();
		// A 6 by 6 by 30 trigger around the origin. The plane placed at y 1 below starts inside
		// it.
		track.size = new Vector3(6f, 6f, 30f);
		track.isTrigger = true;
		SimCatapult cat = catGo.AddComponent<SimCatapult>();
		cat.attachDelay = 1f;
		// The puller sits 400 m down the track, the direction the launch pulls towards.
		cat.tPuller = Child(catGo, "Puller", new Vector3(0f, 0f, 400f)).transform;
		cat.blocker = Child(catGo, "Blocker");
		catGo.SetActive(true);

		GameObject plane = new GameObject("Plane");
		plane.SetActive(false);
		plane.tag = "Player";
		plane.transform.position = new Vector3(0f, 1f, 0f);
		Rigidbody rb = plane.AddComponent<Rigidbody>();
		rb.useGravity = false;
		rb.mass = 50000f;
		plane.AddComponent<BoxCollider>().size = Vector3.one * 2f;
		// 100000 of launch force on a 50000 kg body without gravity.
		plane.AddComponent<SimCatapultData>().launchForce = 100000f;
		SimTurbineEngine engine = Child(plane, "Engine").AddComponent<SimTurbineEngine>();
		engine.aircraftControl = Controls(plane);
		engine.useThrottle = true;
		engine.engineON = true;
		engine.engineRPM = engine.engineMinRPM;    // idling
		engine.engineUPResponse = 2f;
		plane.SetActive(true);

		while (cat.catMode != SimCatapult.CatMode.Rampup && Time.time < 10f) Host.Step();
		Assert.Contains("MAX POWER!", chat.messages);
		engine.aircraftControl.inputThrottle = 1f;    // the pilot answers
		Host.Run(8f);    // spooled up in about 1 s, launched 3 to 6 s later
		Assert.Equal(SimCatapult.CatMode.Launch, cat.catMode);
		Assert.False(cat.blocker.activeSelf);
	}
}
