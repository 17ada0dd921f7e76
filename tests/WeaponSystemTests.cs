/*
 * Builds small Unity scenes for radar, sight, turret, loadout, ordnance and damage components,
 * then steps time with Host and checks positions, flags, text and messages. Every test first calls
 * Host.Reset(). Roots are made inactive by Obj, wired up, and only then activated, so a
 * component's start-up logic sees finished wiring. Damage tests share the Aircraft, Go and Hit
 * helpers, and Ear records the messages that reach an object. Tests that change static game
 * settings save them and restore them in finally, so one test's setting cannot leak into the next.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Radar warning, sights, turrets, loadout, ordnance and part failures.
public class WeaponSystemTests
{
	// What an object hears from the game.
	public class Ear : MonoBehaviour
	{
		/// <summary>
		/// Message names in arrival order, so a test can check both which messages arrived and how
		/// many times.
		/// </summary>
		public List<string> got = new List<string>();
		public Vector2 hit;
		/// <summary>
		/// Unity's SendMessage reaches private methods by name, so these need no access modifier to
		/// be called.
		/// </summary>
		void EngineFailed() { got.Add("EngineFailed"); }
		void ExecuteExplode() { got.Add("ExecuteExplode"); }
		void VehicleDestroyed(bool b) { got.Add("VehicleDestroyed"); }
		void SetLoadoutConfig(int id) { got.Add("Loadout" + id); }
		void ReLoad() { got.Add("ReLoad"); }
		/// <summary>
		/// Keeps the last damage vector so a test can check the amount and the second component
		/// that came with it.
		/// </summary>
		void Damage(Vector2 d) { hit = d; got.Add("Damage"); }
	}

	/// <summary>
	/// A root is left inactive, so components added to it get no Awake or OnEnable until the test
	/// calls SetActive(true). A child under an inactive root is inactive in the hierarchy for the
	/// same reason.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, Vector3 pos = default(Vector3), int layer = 0)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the local transform, so pos below is measured from the parent.
		if (parent) go.transform.SetParent(parent.transform, false);
		else go.SetActive(false);
		go.transform.localPosition = pos;
		go.layer = layer;
		return go;
	}

	/// <summary>
	/// A cube collider of edge size; with trigger set, it reports overlaps instead of blocking.
	/// </summary>
	static GameObject Box(GameObject go, float size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = Vector3.one * size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// Kinematic and gravity-free by default, so the given velocity is a value other scripts read
	/// and physics forces do not change it.
	/// </summary>
	static Rigidbody Body(GameObject go, Vector3 velocity, bool kinematic = true, bool gravity = false)
	{
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.useGravity = gravity;
		rb.isKinematic = kinematic;
		rb.velocity = velocity;
		return rb;
	}

	// Flat ground or water, 4 km across, its top at y.
	static void Slab(float y, int layer)
	{
		GameObject go = new GameObject("Slab");
		go.layer = layer;
		// The 10 m deep box is centred 5 m below y, so its top face lies exactly at y.
		go.transform.position = new Vector3(0, y - 5, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(4000, 10, 4000);
	}

	static Camera MainCamera(string name = "Main Camera")
	{
		GameObject go = new GameObject(name);
		// The MainCamera tag is what makes Camera.main return this camera.
		go.tag = "MainCamera";
		// A 1280 by 720 screen gives the gunsight test its numbers: 640 is the horizontal centre
		// and 720 is the height.
		Screen.SetResolution(1280, 720, false);
		return go.AddComponent<Camera>();
	}

	/// <summary>
	/// An empty object tagged SeaLevel, for scripts that look the sea up by tag.
	/// </summary>
	static void Sea() { new GameObject("SeaLevel").tag = "SeaLevel"; }

	// A value the script keeps to itself (what it draws with).
	static T Field<T>(object o, string name)
	{
		// Reads a private instance field by reflection; a misspelt name makes GetField return null
		// and the call throw.
		return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
	}

	// A flight model that is off: the fields the sights read stay as set.
	static SimAircraft Acf(GameObject go)
	{
		SimAircraft acf = go.AddComponent<SimAircraft>();
		// Disabled before activation, so no update overwrites the velocities and altitude the test
		// assigns.
		acf.enabled = false;
		return acf;
	}

	[Fact]
	public void RangeTapStepsRadarAndTextAndOffStepStopsTheScreen()
	{
		Host.Reset();
		GameObject ui = Obj("UI");
		GameObject button = Obj("RangeButton", ui), label = Obj("RangeText", ui);
		button.tag = "uiControlRadarRange";
		button.AddComponent<TouchReceiver>();
		label.tag = "uiDisplayRadarRange";
		TextMesh text = label.AddComponent<TextMesh>();
		button.AddComponent<MeshRenderer>();
		label.AddComponent<MeshRenderer>();
		ui.SetActive(true);
		GameObject plane = Obj("Plane");
		DisplayRange dr = plane.AddComponent<DisplayRange>();
		// Both extra buttons are turned off, so only the range control is exercised.
		dr.displayLockButton = dr.displaySelectButton = false;
		dr.simRadar = plane.AddComponent<SimRadar>();
		dr.Ranges = new[] { 0f, 5000f, 10000f };
		dr.displayText = new[] { "OFF", "5km", "10km" };
		// Index 1 is the 5 km step, which the label must show after the first step.
		dr.rangeIndex = 1;
		dr.camRadar = Obj("RadarCam", plane).AddComponent<Camera>();
		dr.ren_radarScreen = Obj("Screen", plane).AddComponent<MeshRenderer>();
		dr.mat_radarScreenOn = new Material((Shader)null) { name = "on" };
		dr.mat_radarScreenOff = new Material((Shader)null) { name = "off" };
		plane.SetActive(true);
		Host.Step();
		Assert.Equal("5km", text.text);
		// Index 1 goes to 2: the radar gets 10000 and the label reads 10km.
		plane.SendMessage("TouchTap", "tapRadarRange");
		Assert.Equal(10000f, dr.simRadar.radarRange);
		Assert.True(dr.camRadar.enabled && text.text == "10km");
		plane.SendMessage("TouchTap", "tapRadarRange");   // wraps to the off step
		Assert.False(dr.camRadar.enabled || text.text != "OFF");
		// Only the name prefix is checked, so a suffix added to the material name does not matter.
		Assert.StartsWith("off", dr.ren_radarScreen.sharedMaterial.name);
	}

	[Fact]
	public void FlirFollowsTheGunnersTargetElseGoesBlank()
	{
		Host.Reset();
		int side = Global.playerSide;
		// Side 1 is expected to make the gunner look on layer 15, which the first assertion
		// checks.
		Global.playerSide = 1;
		try
		{
			Prefabs.Hud();
			// The HUD prefab supplies the FLIR screen object; the RawImage added here is the part
			// the controller must show or hide.
			RawImage image = Object.FindObjectOfType<BasicTouchControlManager>().flirScreen.AddComponent<RawImage>();
			GameObject pod = Obj("Pod");
			AIGunner gunner = pod.AddComponent<AIGunner>();
			// The gunner is disabled so that only the test changes myTarget.
			gunner.enabled = false;
			GameObject flir = Obj("FLIR", pod);
			Camera cam = flir.AddComponent<Camera>();
			flir.AddComponent<FLIR_controller>().gunner = gunner;
			pod.SetActive(true);
			Host.Step();
			Assert.Equal(1 << 15, gunner.targetLayer.value);
			Assert.False(cam.enabled || image.enabled);
			gunner.myTarget = new GameObject("Tank").transform;
			// The pod is at the origin, so the target position doubles as the direction the FLIR
			// must face.
			gunner.myTarget.position = new Vector3(300, -100, 300);
			Host.Step();
			Assert.True(cam.enabled && image.enabled);
			Assert.True(Vector3.Angle(flir.transform.forward, gunner.myTarget.position) < 0.1f);
			gunner.myTarget = null;
			Host.Step();
			Assert.False(cam.enabled || image.enabled);
		}
		finally { Global.playerSide = side; }
	}

	[Fact]
	public void LockWarningDrawsABearingBlipAndLoopsItsToneFiveSeconds()
	{
		Host.Reset();
		Sea();
		GameObject player = Obj("Player");
		player.tag = "Player";
		GameObject rwr = Obj("RWR", player);
		AudioSource audio = rwr.AddComponent<AudioSource>();
		SimRWRReceiver receiver = rwr.AddComponent<SimRWRReceiver>();
		receiver.vector_LOCK_prefab = Obj("LockBlip", rwr);
		receiver.aud_LOCK = new AudioClip();
		player.SetActive(true);
		// The radar sits 500 m along +x, to the right of a player that faces +z, so the blip's
		// bearing should read 270 degrees.
		GameObject radar = Obj("SAM", null, new Vector3(500, 0, 0));
		radar.AddComponent<SimRWRTrans>().isPlayerRadar = true;
		radar.SetActive(true);
		Host.Step();
		radar.SendMessage("FireWithTarget", player.transform);
		// Exactly one active child named like the prefab must exist; Single throws if there are
		// none or several.
		Transform blip = rwr.transform.Cast<Transform>().Single(c => c.gameObject.activeSelf && c.name.StartsWith("LockBlip"));
		Assert.Equal(270f, blip.localEulerAngles.z, 1);   // on the right
		Assert.True(audio.clip == receiver.aud_LOCK && audio.isPlaying && audio.loop);
		// Still playing at 4.5 s and stopped by 5.5 s places the five-second limit between the two
		// checks.
		Host.Run(4.5f);
		Assert.True(audio.isPlaying);
		Host.Run(1f);
		// A destroyed blip compares as false through Unity's object bool, so this checks both the
		// silenced tone and the removed blip.
		Assert.False(audio.isPlaying || blip);
	}

	[Fact]
	public void BlipFadesAndDropsItsColliderAfterASecond()
	{
		Host.Reset();
		GameObject blip = Obj("Blip");
		// The alpha read back after 1.1 s has to land between 0.3 and 0.4.
		blip.AddComponent<MeshRenderer>().material.SetColor("_Color", new Color(0, 1, 0, 0.5f));
		blip.AddComponent<SphereCollider>();
		blip.AddComponent<BlipFading>();
		blip.SetActive(true);
		Host.Run(1.1f);
		Assert.InRange(blip.GetComponent<Renderer>().material.GetColor("_Color").a, 0.3f, 0.4f);   // from 1, about 37 % left
		// The collider is expected to be removed by then, not just disabled.
		Assert.Null(blip.GetComponent<SphereCollider>());
	}

	[Fact]
	public void WarnedUnitIsPaintedForTenSeconds()
	{
		Host.Reset();
		// The unit is created on layer 13, and the next assertion expects activation to move it to
		// layer 0.
		GameObject unit = Obj("Unit", null, default(Vector3), 13);
		unit.AddComponent<RadarPickup>();
		unit.SetActive(true);
		Assert.Equal(0, unit.layer);
		Host.Step();
		// The null clip shows the warning needs only the message, not a sound.
		unit.SendMessage("RWR_Audible", (AudioClip)null);
		Host.Run(9.5f);
		// Still painted at 9.5 s and clear at 10.5 s brackets the ten-second window.
		Assert.True(unit.layer == 13 && unit.tag == "RadarPainted");
		Host.Run(1f);
		Assert.True(unit.layer == 0 && unit.tag == "Untagged");
	}

	[Fact]
	public void GunsightSitsOverTheAimPoint()
	{
		Host.Reset();
		MainCamera();
		GameObject cm = Obj("Cameras");
		CameraManager manager = cm.AddComponent<CameraManager>();
		// The manager is disabled with index 2 set by hand, so the sight sees a fixed camera
		// choice.
		manager.enabled = false;
		manager.index = 2;
		cm.SetActive(true);
		GameObject plane = Obj("Plane");
		GunsightController sight = plane.AddComponent<GunsightController>();
		// The aim point is straight ahead, so its screen x is the centre, 640 of 1280.
		sight.tGunAim = Obj("GunAim", plane, new Vector3(0, 10, 100)).transform;
		plane.SetActive(true);
		Host.Step();
		Assert.Equal(640f, Field<float>(sight, "x"), 1);
		// The viewport y is measured up from the bottom, and the sight's y is measured down from
		// the top, so y is 720 minus viewport y times 720.
		Assert.Equal(720f - Camera.main.WorldToViewportPoint(sight.tGunAim.position).y * 720f, Field<float>(sight, "y"), 1);
	}

	[Fact]
	public void GyroSightLeadsTheTurnUpToItsLimit()
	{
		Host.Reset();
		bool outside = GlobalNetwork.isNoOutsideView;
		GlobalNetwork.isNoOutsideView = true;
		try
		{
			GameObject plane = Obj("Plane");
			SimAircraft acf = Acf(plane);
			GameObject reticle = Obj("Reticle", plane);
			GyroGunsight gyro = reticle.AddComponent<GyroGunsight>();
			gyro.aircraft = acf;
			// The expected lead follows codeVersion 1 and the 800 m target distance.
			gyro.codeVersion = 1;
			gyro.targetDistance = 800;
			plane.SetActive(true);
			acf.vFuseAngularLocal = new Vector3(0, 0.1f, 0);   // yawing right
			Host.Run(4f);
			// Yaw 0.1 rad/s gives tan(0.1 x 800 / 820) x 0.65, about 0.0634, taken as negative on
			// x.
			Assert.Equal(-Mathf.Tan(0.1f * 800f / 820f) * 0.65f, reticle.transform.localPosition.x, 3);
			// A hard pitch rate of -1 with no yaw must leave x at 0 and y held at the -0.2 limit.
			acf.vFuseAngularLocal = new Vector3(-1f, 0, 0);
			Host.Run(4f);
			Assert.Equal(-0.2f, reticle.transform.localPosition.y, 3);
			Assert.Equal(0f, reticle.transform.localPosition.x, 3);
		}
		finally { GlobalNetwork.isNoOutsideView = outside; }
	}

	[Fact]
	public void LeadSpotIsAheadOfTheLockedTargetByRelativeSpeedTimesBulletTime()
	{
		Host.Reset();
		GameObject plane = Obj("Plane");
		// The shooter flies at 80 m/s along z, so against the bandit's (100, 0, 80) the relative
		// velocity is (100, 0, 0).
		Rigidbody rb = Body(plane, new Vector3(0, 0, 80));
		SimBulletLeadCalc lead = plane.AddComponent<SimBulletLeadCalc>();
		lead.myRigid = rb;
		lead.radar = plane.AddComponent<SimRadar>();
		lead.radar.enabled = false;
		lead.rangeDisplay = plane.AddComponent<SimRangeDisplay>();
		lead.rangeDisplay.enabled = false;
		plane.SetActive(true);
		GameObject bandit = Obj("Bandit", null, new Vector3(0, 0, 820));
		Body(bandit, new Vector3(100, 0, 80));
		bandit.SetActive(true);
		Host.Step();
		// The lead spot is the plane's only child, and it must stay hidden while nothing is
		// locked.
		Transform spot = plane.transform.Cast<Transform>().Single();
		Assert.False(spot.gameObject.activeSelf);
		lead.rangeDisplay.tLockedTarget = bandit.transform;
		Host.Step();
		Assert.True(spot.gameObject.activeSelf);
		// At 820 m the expected spot is 100 m to the side of the bandit, so 100 m/s times the
		// bullet time gives 100 m and a bullet time of 1 s.
		Assert.True(Vector3.Distance(new Vector3(100, 0, 820), spot.position) < 0.01f);
	}

	[Fact]
	public void AimSpotFollowsScaledGroundSpeed()
	{
		Host.Reset();
		GameObject plane = Obj("Plane");
		SimAircraft acf = Acf(plane);
		AimSpotScript aim = Obj("AimSpot", plane).AddComponent<AimSpotScript>();
		aim.simAircraft = acf;
		aim.fwdFactor = 2f;
		aim.upFactor = 0.5f;
		plane.SetActive(true);
		acf.vFuseGndSpeedLocal = new Vector3(1, -4, 100);
		Host.Step();
		// Ground speed (1, -4, 100) becomes (1, -2, 200): z is doubled by fwdFactor, y is halved
		// by upFactor, and x is unchanged.
		Assert.Equal(new Vector3(1, -2, 200), aim.transform.localPosition);
	}

	[Fact]
	public void TargetMarksListUnitsInRangeAndPrintNauticalMiles()
	{
		Host.Reset();
		// These statics are set so the marks are drawn and use the radius as given.
		HUDHightLightScript.radarRadiusFactor = 1f;
		AudioListener.pause = false;
		BlackOutRedOutController.showHUD = true;
		MainCamera();
		// 1852 m is one nautical mile and inside the 5000 m radius; Far at 9000 m is outside it
		// and has no OwnerInfo.
		GameObject near = Box(Obj("Near", null, new Vector3(0, 0, 1852), 13), 10);
		near.AddComponent<OwnerInfo>();
		near.SetActive(true);
		Box(Obj("Far", null, new Vector3(0, 0, 9000), 13), 10).SetActive(true);
		GameObject hud = Obj("HUD");
		HUDHightLightScript marks = hud.AddComponent<HUDHightLightScript>();
		marks.layerMask.value = 1 << 13;
		marks.radarRadius = 5000;
		marks.texture = new Texture2D(8, 8);
		marks.calcDistance = true;
		hud.SetActive(true);
		// Runs past five seconds before the cached target list is read.
		Host.Run(5.1f);
		Assert.Equal(new Collider[] { near.GetComponent<Collider>() }, marks.cacheTargetColliders);
		// Only Near is listed, so a single name and a single damage value are expected.
		Assert.Equal(new[] { "Guest" }, Field<string[]>(marks, "target_names"));
		Assert.Equal(new[] { -1f }, Field<float[]>(marks, "target_damages"));
		Host.Step();   // the label drawn for the mark
		// The stored format applied to 1852 m times the conversion factor must print one nautical
		// mile to two decimals.
		Assert.Equal(" (1.00nm)", string.Format(Field<string>(marks, "rangeFormat"), 1852f * marks.distanceConvertionFactor));
	}

	[Fact]
	public void SelectedGunnerTurnsTheTurretFromItsAngleAndHandsItBack()
	{
		Host.Reset();
		float aileron = AdvancedTouchControlController.aileronControl;
		// Aileron 0.5 is the input the gunner turns with; it is saved and restored because it is
		// static.
		AdvancedTouchControlController.aileronControl = 0.5f;
		try
		{
			GameObject plane = Obj("Bomber");
			GameObject turret = Obj("Turret", plane);
			GunTurretAIController ai = turret.AddComponent<GunTurretAIController>();
			ai.platformYaw = Obj("Yaw", turret).transform;
			ai.platformPitch = Obj("Pitch", ai.platformYaw.gameObject).transform;
			// The turret starts at -60 yaw and -10 pitch, the angles the gunner must take over.
			ai.platformYaw.localEulerAngles = new Vector3(0, -60, 0);
			ai.platformPitch.localEulerAngles = new Vector3(-10, 0, 0);
			GameObject gunner = Obj("Gunner", plane);
			PlayableGunnerManager pgm = gunner.AddComponent<PlayableGunnerManager>();
			pgm.gunnerTurretController = ai;
			pgm.disableGOWhenActive = new GameObject[0];
			pgm.enableGOWhenActive = new[] { Obj("Reticle", gunner) };
			pgm.enableGOWhenActive[0].SetActive(false);
			plane.SetActive(true);
			Host.Step();
			gunner.SendMessage("SelectGunner");
			// Selecting stops the AI (act false), shows the reticle and moves the turret under the
			// gunner object.
			Assert.True(!ai.act && pgm.enableGOWhenActive[0].activeSelf);
			Assert.Same(gunner.transform, turret.transform.parent);
			Host.Step();
			Assert.Equal(-58f, pgm.yaw, 3);   // -60 plus 0.5 x 4, not snapped to the +90 limit
			Assert.Equal(-10f, pgm.pitch, 3);
			// Unity reports Euler angles from 0 to 360, so -58 is read back as 302.
			Assert.Equal(302f, ai.platformYaw.localEulerAngles.y, 2);
			gunner.SendMessage("DeSelectGunner");
			// Deselecting gives control back to the AI, hides the reticle and returns the turret
			// to the bomber.
			Assert.True(ai.act && !pgm.enableGOWhenActive[0].activeSelf);
			Assert.Same(plane.transform, turret.transform.parent);
		}
		finally { AdvancedTouchControlController.aileronControl = aileron; }
	}

	[Fact]
	public void AimCameraOnAutopilotGivesThePlayerTheGun()
	{
		Host.Reset();
		// The camera's name decides the mode: cameraAim here, then cameraCockpit below.
		Camera cam = MainCamera("cameraAim");
		// The wall is centred at z 500 with a 20 m edge, so its near face is at z 490, the
		// expected hit point.
		Box(Obj("Wall", null, new Vector3(0, 0, 500), 13), 20).SetActive(true);
		GameObject heli = Obj("Heli");
		GameObject wm = Obj("Weapons", heli);
		WeaponsManager manager = wm.AddComponent<WeaponsManager>();
		manager.isAI = true;
		manager.Weapons = new[] { Obj("Gun", wm), Obj("Rockets", wm) };
		manager.Gunsights = new GameObject[0];
		manager.AIGunnersToDisable = new AIGunner[0];
		GunTurretController gtc = Obj("Aim", heli).AddComponent<GunTurretController>();
		gtc.hitLayer.value = 1 << 13;
		gtc.tGun = Obj("Turret", heli, new Vector3(5, 0, 0)).transform;
		gtc.wpManager = manager;
		gtc.heliAP = heli.AddComponent<SimHeliAutoPilot>();
		gtc.heliAP.enabled = false;
		// The autopilot is active but disabled, the state in which the aim camera takes the gun.
		gtc.heliAP.activate = true;
		gtc.AIGunnerToDisable = heli.AddComponent<AIGunner>();
		gtc.AIGunnerToDisable.tGun = gtc.tGun;
		GameObject mount = Obj("CamMount", heli);
		gtc.cameraMountAccelPan = mount.AddComponent<CameraMountAccelPan>();
		gtc.cameraMountAccelPan.heliAutoPilot = gtc.heliAP;
		gtc.cameraMountAccelPan.enabled = false;
		gtc.cameraMountZoomPan = mount.AddComponent<CameraMountZoomPan>();
		heli.SetActive(true);
		Host.Run(0.1f);
		// Rockets are chosen by hand, and the step must force the selection back to index 0.
		manager.currentWeaponIndex = 1;
		Host.Step();
		Assert.True(gtc.isActive && gtc.cameraMountAccelPan.enabled && !gtc.AIGunnerToDisable.enabled);
		Assert.Equal(0, manager.currentWeaponIndex);
		Assert.Equal(new Vector3(0, 0, 490), gtc.hitPoint);
		// The turret sits 5 m to the side, so it must turn toward (0, 0, 490), not just face
		// forward.
		Assert.True(Vector3.Angle(gtc.tGun.forward, gtc.hitPoint - gtc.tGun.position) < 0.01f);
		cam.name = "cameraCockpit";
		Host.Run(1f);
		// Leaving the aim camera hands the gun back to the AI gunner and zeroes the turret's local
		// angles.
		Assert.True(!gtc.isActive && gtc.AIGunnerToDisable.enabled);
		Assert.Equal(Vector3.zero, gtc.tGun.localEulerAngles);
	}

	[Fact]
	public void GunEmplacementSetsGunnerControls()
	{
		Host.Reset();
		AdvancedTouchControlController hud = Prefabs.Hud();
		Obj("AAGun").AddComponent<SimGunnerControl>().gameObject.SetActive(true);
		// Placing the gun control switches the touch HUD to static-gun mode, which hides the
		// throttle.
		Assert.Equal(BasicTouchControlManager.ControlMode.STATIC_GUN, BasicTouchControlManager.currentControlMode);
		Assert.True(hud.gameObject.activeSelf);
		Assert.False(hud.sldThrottle.gameObject.activeSelf);
	}

	[Fact]
	public void LoadoutEnablesTheChosenSetWithTheDefaultGuns()
	{
		Host.Reset();
		int id = Global.loadoutConfigID;
		// Loadout 1 is chosen, so only the second of the two sets may be active.
		Global.loadoutConfigID = 1;
		try
		{
			GameObject plane = Obj("Plane"), sets = Obj("Loadouts", plane), gun = Obj("Cannon", plane);
			Ear ear = plane.AddComponent<Ear>(), gunEar = gun.AddComponent<Ear>();
			WeaponsManager[] loadouts = new WeaponsManager[2];
			for (int i = 0; i < 2; i++)
			{
				loadouts[i] = Obj("Loadout" + i, sets).AddComponent<WeaponsManager>();
				loadouts[i].isAI = true;
				loadouts[i].Weapons = new[] { Obj("Rack", loadouts[i].gameObject) };
				loadouts[i].Gunsights = new GameObject[0];
			}
			LoadoutManager lm = sets.AddComponent<LoadoutManager>();
			lm.loadouts = loadouts;
			// The cannon starts under the plane and must be moved into the chosen set.
			lm.defaultWeapons = new[] { gun };
			plane.SetActive(true);
			Host.Run(0.05f);
			Assert.True(!loadouts[0].gameObject.activeSelf && loadouts[1].gameObject.activeSelf);
			Assert.Same(loadouts[1].transform, gun.transform.parent);
			// The cannon receives ReLoad, and the plane receives the loadout id through
			// SetLoadoutConfig.
			Assert.True(gunEar.got.Contains("ReLoad") && ear.got.Contains("Loadout1"));
		}
		finally { Global.loadoutConfigID = id; }
	}

	[Fact]
	public void TorpedoFallsThenRunsArmedAtSeaLevelAndEnds()
	{
		Host.Reset();
		Sea();
		// Layer 4 is Unity's built-in Water layer; the slab's top is the sea surface at y 0.
		Slab(0, 4);
		GameObject go = Obj("Torpedo", null, new Vector3(0, 30, 0));
		// Non-kinematic with gravity, so the torpedo drops from 30 m, which takes about 2.5 s.
		Body(go, new Vector3(0, 0, 60), false, true);
		Box(go, 1, true);
		go.AddComponent<AudioSource>();
		SimTorpedo torpedo = go.AddComponent<SimTorpedo>();
		torpedo.simBomb = go.AddComponent<SimBomb>();
		torpedo.waterTrail = Obj("Trail", go);
		torpedo.waterImpactSplash = Host.NewPrefab("Splash");
		torpedo.engineDuration_s = 10;
		go.SetActive(true);
		Host.Step();
		go.SendMessage("Fire");
		Host.Run(2f);
		// After 2 s it has fallen only about 20 m, so it is still above the water and not armed.
		Assert.True(!torpedo.simBomb.isArmed && go.transform.position.y > 0f);   // still falling
		Host.Run(2f);
		Assert.Equal(0f, go.transform.position.y);
		Assert.True(torpedo.simBomb.isArmed && torpedo.waterTrail.activeSelf);
		float z = go.transform.position.z;
		Host.Run(5f);
		// The average over 5 s after entry has to sit between 21 and 30 m/s.
		Assert.InRange((go.transform.position.z - z) / 5f, 21f, 30f);   // easing to 22 m/s
		Host.Run(4f);
		// Thirteen seconds after Fire, past the 10 s engineDuration_s, the object must be
		// destroyed; a destroyed object compares equal to null.
		Assert.True(go == null);
	}

	[Fact]
	public void PodMarksItsSpotAndTheFiredTVBombSteersToIt()
	{
		Host.Reset();
		// The bunker is centred at (0, 0, 1000) with a 20 m edge, so its near face is at z 990 and
		// its height runs from -10 to 10.
		Box(Obj("Bunker", null, new Vector3(0, 0, 1000), 12), 20).SetActive(true);
		GameObject plane = Obj("Plane", null, new Vector3(0, 500, 0));
		GameObject pod = Obj("Pod", plane);
		// From (0, 500, 0) the ray drops 1 m for every 2 m forward, so at z 990 it is at y 5,
		// which is the expected mark.
		pod.transform.LookAt(new Vector3(0, 0, 1000));
		SimTV_TGP tgp = pod.AddComponent<SimTV_TGP>();
		tgp.targetLayers.value = 1 << 12;
		tgp.goWeaponRack = Obj("Rack", plane);
		SimTVGuided[] bombs = new SimTVGuided[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject b = Obj("TVBomb" + i, tgp.goWeaponRack);
			Body(b, new Vector3(0, 0, 200), false);
			bombs[i] = b.AddComponent<SimTVGuided>();
		}
		plane.SetActive(true);
		Host.Run(0.3f);
		// Only the first bomb is fired before the trigger, so only it may receive the mark.
		bombs[0].SendMessage("Fire");
		pod.SendMessage("Trigger");
		Transform mark = bombs[0].tTarget;
		Assert.True(Vector3.Distance(new Vector3(0, 5, 990), mark.position) < 0.05f);   // where the ray met the bunker
		Assert.Null(bombs[1].tTarget);   // not yet fired
		Host.Run(2f);
		Vector3 v = bombs[0].GetComponent<Rigidbody>().velocity;
		// Steering may turn the velocity, but its size must stay at 200 m/s.
		Assert.Equal(200f, v.magnitude, 2);
		Assert.True(Vector3.Angle(v, mark.position - bombs[0].transform.position) < 5f);
		Object.Destroy(bombs[0].gameObject);
		Host.Run(0.1f);
		// Destroying the guided bomb must also remove the mark it carried.
		Assert.True(mark == null);
	}

	[Fact]
	public void HangerLoadsOrdnanceOfTheUnitsSideReleasesAndReloads()
	{
		Host.Reset();
		GameObject prefab = Host.NewPrefab("Bomb");
		Body(prefab, Vector3.zero, false);
		Box(prefab, 1);
		// The fixed joint on the prefab is what holds the bomb to the aircraft body.
		prefab.AddComponent<FixedJoint>();
		prefab.AddComponent<SimBomb>();
		GameObject plane = Obj("Plane");
		Rigidbody rig = Body(plane, new Vector3(0, 0, 150));
		SimDamagablePart unit = plane.AddComponent<SimDamagablePart>();
		// Side 2 on the unit must reach the ordnance spawned on the rack.
		unit.mySide = 2;
		GameObject pylon = Obj("Pylon", plane);
		WeaponHanger hanger = pylon.AddComponent<WeaponHanger>();
		hanger.ordnance_prefab = prefab;
		hanger.playerRigid = rig;
		plane.SetActive(true);
		Host.Run(1.1f);
		SimBomb bomb = pylon.GetComponentInChildren<SimBomb>();
		Assert.Same(rig, bomb.GetComponent<FixedJoint>().connectedBody);
		Assert.Equal(2f, bomb.mySide);   // the unit's side reaches the rack and its ordnance
		pylon.BroadcastMessage("Fire");
		Assert.False(hanger.loaded);
		// On release the bomb takes the aircraft's 150 m/s.
		Assert.Equal(new Vector3(0, 0, 150), bomb.GetComponent<Rigidbody>().velocity);
		Host.Run(1.1f);
		Assert.Null(bomb.transform.parent);
		pylon.SendMessage("ReLoad");
		Assert.True(hanger.loaded);
		// ReLoad must spawn a new bomb instead of reusing the released one.
		Assert.NotSame(bomb, pylon.GetComponentInChildren<SimBomb>());
	}

	[Fact]
	public void BombSightMarksTheDropPointAhead()
	{
		Host.Reset();
		GameObject plane = Obj("Bomber", null, new Vector3(0, 490.3f, 0));
		// Yawed 90 degrees, the bomber faces +x, the same way as its 100 m/s velocity.
		plane.transform.eulerAngles = new Vector3(0, 90, 0);
		SimAircraft acf = Acf(plane);
		acf.myRigid = Body(plane, new Vector3(100, 0, 0));
		// A fall of 490.3 m takes about 10 s under 9.81 m/s², so at 100 m/s the drop point is 1000
		// m ahead.
		acf.altitudeAGL = 490.3f;
		PlayerBombardierComputer computer = plane.AddComponent<PlayerBombardierComputer>();
		computer.acf = acf;
		plane.SetActive(true);
		GameObject mark = Obj("BombSight");
		BritishBombSightController sight = mark.AddComponent<BritishBombSightController>();
		sight.bombardierComputer = computer;
		sight.tPlayer = plane.transform;
		sight.render = mark.AddComponent<MeshRenderer>();
		mark.SetActive(true);
		Host.Step();
		Assert.Equal(1000f, computer.distToDrop, 0);
		Assert.True(Vector3.Distance(new Vector3(1000, 0, 0), computer.tAimSpot.position) < 0.5f);
		Assert.Equal(computer.tAimSpot.position, mark.transform.position);
		Assert.True(sight.render.enabled);
		float d = Vector3.Distance(mark.transform.position, plane.transform.position);
		// The mark's scale grows with distance: distance / 500 x 150.
		Assert.Equal(d / 500f * 150f, mark.transform.localScale.x, 2);
	}

	// An aircraft as its prefab holds one: body, sync and health at the root; a damage part under it.
	static SimDamagablePart Aircraft(out GameObject part, Vector3 velocity = default(Vector3))
	{
		GameObject plane = Obj("Plane");
		Body(plane, velocity);
		plane.AddComponent<StateSyncNET>();
		SimDamagablePart unit = plane.AddComponent<SimDamagablePart>();
		// Crash damage is turned off so that only Hit changes health.
		unit.willDamageWhenCrash = false;
		plane.AddComponent<Ear>();
		part = Obj("Part", plane);
		Box(part, 2);
		// Hits on the child part are passed to the root unit through this controller.
		part.AddComponent<PartialDamageController>().simDamage = unit;
		return unit;
	}

	static void Go(SimDamagablePart unit)
	{
		unit.gameObject.SetActive(true);
		// Hands the root body to every script under it before the test runs.
		unit.BroadcastMessage("SetRigidbodyRef", unit.GetComponent<Rigidbody>());
		// Waits out the spawn grace period, during which damage is not applied.
		Host.Run(Global.spawnGraceDamageTime + 0.1f);
	}

	static void Hit(GameObject part, float damage)
	{
		// Sent upward from the part so that the part and its ancestors receive it; x is the amount
		// and y is 2.
		part.SendMessageUpwards("Damage", new Vector2(damage, 2));
		// Gives damage handlers time to react before the test checks.
		Host.Run(0.2f);
	}

	[Fact]
	public void EngineFailsWhenBadlyHitAndRepairClearsSmoke()
	{
		Host.Reset();
		GameObject part;
		SimDamagablePart unit = Aircraft(out part);
		SimEngineDamageManager engine = part.AddComponent<SimEngineDamageManager>();
		engine.simDamage = unit;
		Ear motor = Obj("Motor", part).AddComponent<Ear>();
		engine.goEngine = motor.gameObject;
		engine.prefab_SmokeFlames = new[] { Host.NewPrefab("Smoke") };
		Go(unit);
		Hit(part, 20);   // 80 %: above 75, never fails
		Assert.False(engine.isEngineFailed);
		Hit(part, 90);   // below zero: always fails
		Assert.True(engine.isEngineFailed);
		// Exactly one EngineFailed must reach the motor, not one for each hit.
		Assert.Equal(new[] { "EngineFailed" }, motor.got);
		// The smoke effect is spawned once under the part with the name SmokeFlame.
		Assert.Single(part.transform.Cast<Transform>(), t => t.name == "SmokeFlame");
		part.SendMessage("RePair");
		Host.Step();
		Assert.False(engine.isEngineFailed);
		Assert.DoesNotContain(part.transform.Cast<Transform>(), t => t.name == "SmokeFlame");
	}

	[Fact]
	public void PropStrikeFailsTheEngineAndHitsTheObstacleAfterTwentySeconds()
	{
		Host.Reset();
		GameObject part;
		SimDamagablePart unit = Aircraft(out part);
		SimEngineDamageManager engine = part.AddComponent<SimEngineDamageManager>();
		engine.simDamage = unit;
		engine.goEngine = Obj("Motor", part);
		SimTurbineEngine turbine = engine.goEngine.AddComponent<SimTurbineEngine>();
		turbine.enabled = false;
		turbine.engineRPM = 1000;
		engine.prefab_SmokeFlames = new GameObject[0];
		GameObject prop = Obj("Prop", part, new Vector3(0, 0, 3));
		// The prop spans z 2 to 4 as a trigger and overlaps the post, whose span is 3.5 to 4.5.
		Box(prop, 2, true);
		SimEnginePropDamage pd = prop.AddComponent<SimEnginePropDamage>();
		pd.engineDamageManager = engine;
		pd.meshProp = prop.AddComponent<MeshFilter>();
		pd.meshProp.sharedMesh = new Mesh { name = "blades" };
		pd.meshPropDamaged = Obj("Bent", prop).AddComponent<MeshFilter>();
		pd.meshPropDamaged.sharedMesh = new Mesh { name = "bent" };
		GameObject post = Obj("Post", null, new Vector3(0, 0, 4));
		Box(post, 1);
		Ear postEar = post.AddComponent<Ear>();
		post.SetActive(true);
		Go(unit);
		// Nothing may happen before 19 s; the failure is expected by 20.2 s.
		Host.Run(19f - Global.spawnGraceDamageTime);
		Assert.False(pd.isDamaged);
		Host.Run(1.2f);
		Assert.True(pd.isDamaged && engine.isEngineFailed);
		// The damaged mesh is swapped into the prop's own filter.
		Assert.Equal("bent", pd.meshProp.sharedMesh.name);
		Assert.Equal(new Vector2(10, 1), postEar.hit);   // the unit's side
	}

	[Fact]
	public void FuelTankCatchesFireBurnsDownAndExplodes()
	{
		Host.Reset();
		GameObject part;
		SimDamagablePart unit = Aircraft(out part);
		GasTankDamageController tank = part.AddComponent<GasTankDamageController>();
		tank.fire_smoke_prefabs = new[] { Host.NewPrefab("Fire") };
		tank.partBreaks = new PartBreakableController[0];
		Go(unit);
		// Each hit of 20 takes 20 % off a total of 100.
		Hit(part, 20);   // 80 %: no fire
		Assert.Equal(0, part.transform.childCount);
		Hit(part, 20);   // 60 %: on fire
		Assert.Single(part.transform.Cast<Transform>(), t => t.name.StartsWith("Fire"));
		Ear ear = unit.GetComponent<Ear>();
		// Between 10.5 s and 11.5 s after the fire starts, the tank must explode.
		Host.Run(10.5f);
		Assert.DoesNotContain("ExecuteExplode", ear.got);
		Host.Run(1f);   // burnt below 50 %
		Assert.Contains("ExecuteExplode", ear.got);
	}

	[Fact]
	public void GearBreaksOnlyOnFastTouchdown()
	{
		Host.Reset();
		Slab(0, 8);
		GameObject[] struts = new GameObject[2];
		// Each plane descends at 2 m/s; 70 m/s forward breaks the gear and 50 m/s does not.
		float[] speeds = { 70, 50 };
		for (int i = 0; i < 2; i++)
		{
			GameObject plane = Obj("Plane", null, new Vector3(100 * i, 2, 0));
			Body(plane, new Vector3(0, -2, speeds[i]), false);
			plane.AddComponent<SimLandingGearDamage>();
			struts[i] = Obj("Strut", plane);
			// With the plane at y 2, the 1 m wheel at -1.5 has its bottom at y 0, touching the
			// slab at once.
			GameObject wheel = Obj("Wheel", plane, new Vector3(0, -1.5f, 0));
			Box(wheel, 1);
			wheel.AddComponent<AutoChild>().targetParent = struts[i].transform;
			plane.SetActive(true);
		}
		Host.Step();
		Assert.True(!struts[0].activeSelf && struts[1].activeSelf);
	}

	[Fact]
	public void SkinTakesItsBandsTextureAndKeepsTheBurntOne()
	{
		Host.Reset();
		GameObject part;
		SimDamagablePart unit = Aircraft(out part);
		TextureDamageController skin = part.AddComponent<TextureDamageController>();
		Renderer r = Obj("Skin", part).AddComponent<MeshRenderer>();
		Texture clean = new Texture2D();
		r.material.SetTexture("_DecalTex", clean);
		skin.targetRenderers = new[] { r };
		// damage1 and damage3 share one texture; 10 damage must select damage2.
		skin.damage1 = skin.damage3 = new Texture2D();
		skin.damage2 = new Texture2D();
		skin.damage4 = new Texture2D();
		Go(unit);
		Hit(part, 10);
		Assert.Same(skin.damage2, r.material.GetTexture("_DecalTex"));
		part.SendMessage("RePair");
		Assert.Same(clean, r.material.GetTexture("_DecalTex"));
		// After Explode, RePair must keep the burnt damage4 texture instead of restoring the clean
		// one.
		part.SendMessage("Explode");
		part.SendMessage("RePair");
		Assert.Same(skin.damage4, r.material.GetTexture("_DecalTex"));
	}

	[Fact]
	public void ControlSurfaceJamsAndBreaksOffBelow85Percent()
	{
		Host.Reset();
		GameObject part;
		SimDamagablePart unit = Aircraft(out part, new Vector3(0, 0, 120));
		AirfoilDamageController wing = part.AddComponent<AirfoilDamageController>();
		wing.targetAirfoil = part.AddComponent<SimAirfoil>();
		wing.targetAirfoil.enabled = false;
		wing.targetAirfoil.control_damage = wing.targetAirfoil.flaps_damage = 1f;
		wing.controlSurfacePivot = Obj("Aileron", part);
		Go(unit);
		// At 90 % the surface still works fully.
		Hit(part, 10);   // 90 %
		Assert.Equal(1f, wing.targetAirfoil.control_damage);
		Hit(part, 10);   // 80 %
		// At 80 % both control and flaps drop to zero.
		Assert.Equal(0f, wing.targetAirfoil.control_damage + wing.targetAirfoil.flaps_damage);
		Host.Run(2f);
		Assert.False(wing.controlSurfacePivot.activeSelf);
		// The surface leaves as its own body named from the Aileron object, with mass 50.
		Rigidbody piece = Object.FindObjectsOfType<Rigidbody>().Single(b => b.name.StartsWith("Aileron"));
		Assert.Equal(50f, piece.mass);
		Assert.True(piece.velocity.z > 60f);   // leaves with the aircraft's speed
		// Repair restores control and shows the pivot again.
		part.SendMessage("RePair");
		Assert.True(wing.targetAirfoil.control_damage == 1f && wing.controlSurfacePivot.activeSelf);
	}

	[Fact]
	public void PartBreaksAwayBelow55PercentWithItsChildren()
	{
		Host.Reset();
		GameObject part;
		SimDamagablePart unit = Aircraft(out part, new Vector3(0, 0, 100));
		PartBreakableController tail = part.AddComponent<PartBreakableController>();
		GameObject fin = Obj("Fin", part);
		Box(fin, 1);
		fin.AddComponent<PartialDamageController>().simDamage = unit;
		PartBreakableController rudder = fin.AddComponent<PartBreakableController>();
		// The rudder is a child part of the tail; Take(0) gives the rudder an empty list.
		tail.childParts = new[] { rudder };
		tail.targetGameObjects = rudder.targetGameObjects = new GameObject[0];
		// This light sits on the root, not the tail, yet breaking the tail must hide it.
		tail.targetToDestroyGameObjects = new[] { Obj("TailLight", unit.gameObject) };
		rudder.targetToDestroyGameObjects = new GameObject[0];
		rudder.childParts = tail.childParts.Take(0).ToArray();
		Go(unit);
		Hit(part, 40);   // 60 %
		Assert.False(tail.isBroken);
		Hit(part, 10);   // 50 %
		// Breaking moves the part to layer 25 and renames its child parts with _downed_part.
		Assert.True(tail.isBroken && part.layer == 25 && fin.name.EndsWith("_downed_part"));
		Rigidbody body = part.GetComponent<Rigidbody>();
		Assert.Equal(200f, body.mass);
		Assert.True(body.velocity.z > 95f);   // leaves with the aircraft's speed
		Assert.False(tail.targetToDestroyGameObjects[0].activeSelf);
		Host.Run(1f);
		// The broken part is cut free of the aircraft within 1 s.
		Assert.Null(part.transform.parent);
		Host.Run(30f);
		// At 31 s it is still there; at 61 s it is gone.
		Assert.True(part != null);   // a broken part stays for 60 s
		Host.Run(30f);
		Assert.True(part == null);
	}

	[Fact]
	public void ShipSinksOnceItsHealthIsGone()
	{
		Host.Reset();
		Sea();
		GameObject ship = Obj("Ship");
		SimDamagablePart hull = ship.AddComponent<SimDamagablePart>();
		// Health of 1000: the first 500 keeps the ship afloat and 600 more ends it.
		hull.health_total = 1000;
		ship.AddComponent<ShipSinkingSimple>().simDamage = hull;
		Ear ear = ship.AddComponent<Ear>();
		ship.SetActive(true);
		Host.Run(Global.spawnGraceDamageTime + 0.1f);
		ship.SendMessage("Damage", new Vector2(500, 2));
		Host.Run(1f);
		Assert.Equal(0f, ship.transform.position.y);
		ship.SendMessage("Damage", new Vector2(600, 2));
		Host.Run(0.1f);
		float y = ship.transform.position.y;
		Host.Run(2f);
		// Once sinking, the hull drops about 1 m over 2 s.
		Assert.Equal(y - 1f, ship.transform.position.y, 1);
		// VehicleDestroyed must arrive exactly once, even though the ship is updated after death.
		Assert.Equal(1, ear.got.Count(s => s == "VehicleDestroyed"));
		Assert.NotNull(ship.GetComponent<TimedDestroy>());
	}
}
