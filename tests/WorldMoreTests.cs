/*
 * Checks camera, effect, environment and mission behaviour in a scripted scene. Every test first
 * calls Host.Reset, builds only the objects it needs with the Obj, NewEnv, Plane, Cam and Manager
 * helpers, moves time on with Host.Run or Host.Step, and then asserts on transforms, component
 * fields and the texts gathered by Env. Root objects start inactive so components and references
 * can be set before activation starts them, and each helper activates its object only after
 * wiring. Several tests change static settings and write some of them back before they end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class WorldMoreTests
{
	// The flight environment: what the tutorial and mission scripts tell it.
	public class Env : MonoBehaviour
	{
		/// <summary>
		/// Holds every string the scene sends through showTexts, showText and GameStop, in arrival
		/// order, so tests can check cues with Contains and DoesNotContain; GameStop is logged as
		/// the literal "GameStop".
		/// </summary>
		public List<string> texts = new List<string>();
		/// <summary>
		/// Private is enough: Unity's SendMessage and BroadcastMessage find these receivers by
		/// name, not by access.
		/// </summary>
		void showTexts(string[] t) { texts.AddRange(t); }
		void showText(string t) { texts.Add(t); }
		void GameStop() { texts.Add("GameStop"); }
	}

	// Built inactive (as a scene holds it) unless it has a parent.
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the local offset, so x, y and z below are measured in the parent's
		// space rather than in world space.
		if (parent) go.transform.SetParent(parent.transform, false);
		else go.SetActive(false);
		go.transform.localPosition = new Vector3(x, y, z);
		// A null tag leaves the default tag in place.
		if (tag != null) go.tag = tag;
		return go;
	}

	static Env NewEnv()
	{
		// The FlightEnvironment tag and the Env component are both in place before activation, so
		// they exist when scripts activated later look for the environment.
		GameObject go = Obj("FlightEnvironment", null, 0, 0, 0, "FlightEnvironment");
		Env env = go.AddComponent<Env>();
		go.SetActive(true);
		return env;
	}

	// A plane with its flight state on the "FlightSimulation" child, as the prefabs hold it.
	static SimAircraft Plane(Vector3 pos, string tag = "Player")
	{
		// The root holds the tag and the Rigidbody, while SimAircraft sits on a child, so tests
		// reach the root through acf.transform.parent.
		GameObject go = Obj("Plane", null, pos.x, pos.y, pos.z, tag);
		Rigidbody rb = go.AddComponent<Rigidbody>();
		// With gravity and angular drag off, any velocity or angular velocity a test sets stays
		// constant, e.g. the 0.1 rad/s pitch rate in the tail-guide test.
		rb.useGravity = false;
		rb.angularDrag = 0;
		SimAircraft acf = Obj("FlightSimulation", go).AddComponent<SimAircraft>();
		acf.myRigid = rb;
		acf.isAI = true;
		// Activated only after myRigid is set, so the aircraft's startup code already sees its
		// Rigidbody.
		go.SetActive(true);
		return acf;
	}

	static CameraController Cam(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		// The Camera is added before the controller, so both share one object.
		go.AddComponent<Camera>();
		CameraController c = go.AddComponent<CameraController>();
		go.SetActive(true);
		return c;
	}

	static CameraManager Manager(params CameraController[] views)
	{
		// The manager object carries the CamManager tag. The views are kept in the order given,
		// and tests list the view under test first.
		GameObject go = Obj("CameraManager", null, 0, 0, 0, "CamManager");
		CameraManager m = go.AddComponent<CameraManager>();
		m.cameraControllers = views;
		// All four quality levels share one three-entry array, so the same shadow distances apply
		// whichever level is read.
		m.shadowDistance_simple = m.shadowDistance_good = m.shadowDistance_beautiful = m.shadowDistance_fantastic = new[] { 50, 150, 300 };
		go.SetActive(true);
		return m;
	}

	static void Near(Vector3 want, Vector3 got, float tol = 0.05f)
	{
		// Compares by straight-line distance, not per component: tol is a radius, 0.05 by default,
		// and a failure prints both vectors.
		Assert.True(Vector3.Distance(want, got) < tol, "want " + want + " got " + got);
	}

	[Fact]
	public void TailGuideFollowsThePlayerAndTiltsTheAimSpotByPitchRate()
	{
		Host.Reset();
		GameObject rig = Obj("TailGuide");
		CameraTailGuideController guide = rig.AddComponent<CameraTailGuideController>();
		// The aim spot sits 100 units ahead on the rig's local z, so tilting it turns that far
		// point up or down.
		guide.tAimSpot = Obj("AimSpot", rig, 0, 0, 100).transform;
		rig.SetActive(true);
		SimAircraft acf = Plane(new Vector3(0, 500, 0));
		acf.myRigid.angularVelocity = new Vector3(0.1f, 0, 0);       // pitching at 0.1 rad/s
		Host.Run(5f);
		// The test never assigns guide.acf; the guide found the plane on its own.
		Assert.Same(acf, guide.acf);
		// Position and rotation are compared exactly against the Rigidbody's values, not the plane
		// transform's.
		Assert.Equal(acf.myRigid.position, rig.transform.position);
		Assert.Equal(acf.myRigid.rotation, rig.transform.rotation);
		Assert.InRange(guide.tAimSpot.localEulerAngles.x, 9.8f, 10f);  // eased toward 0.1 × 100
	}

	[Fact]
	public void MountedCameraRidesTheMountThenFreeModePullsAwayWhenItIsGone()
	{
		Host.Reset();
		Prefabs.Hud();
		// Setting the static zoom factor to 1 fixes the pull-away distance checked at the end.
		CameraFreeMode.zoomOutRange_Factor = 1f;
		SimAircraft acf = Plane(new Vector3(0, 500, 0));
		// The mount is a child of the plane root at offset (0, 2, -10), so with the plane at (0,
		// 500, 0) the camera riding it sits at (0, 502, -10), the first position asserted.
		Obj("TailMount", acf.transform.parent.gameObject, 0, 2, -10, "CamMount1");
		GameObject cam = Obj("TailCam");
		CameraFreeMode free = cam.AddComponent<CameraFreeMode>();
		free.mountScript = cam.AddComponent<CameraMountScript>();
		free.smoothFollow = cam.AddComponent<SmoothFollowCSharp>();
		free.smoothFollow.targetTag = free.smoothFollow.lookAtTargetTag = "CamPivot1";
		cam.SetActive(true);
		Host.Run(0.1f);
		Assert.Equal(new Vector3(0, 502, -10), cam.transform.position);
		// Moving the root 100 along x moves the camera by exactly 100 within a tenth of a second,
		// which shows it rides the mount instead of easing after it.
		acf.transform.parent.position = new Vector3(100, 500, 0);
		Host.Run(0.1f);
		Assert.Equal(new Vector3(100, 502, -10), cam.transform.position);
		Host.Run(2f);
		// _status stays false while a mount exists and turns true once the mount is gone, as the
		// later assertion shows.
		Assert.False(free._status);

		Object.Destroy(acf.transform.parent.gameObject);                 // shot down: nothing to ride
		Host.Run(1.5f);
		Assert.True(free._status);
		// Free mode sets the static touch control mode to NONE; the last line of the test puts
		// AIRCRAFT back so the setting does not carry into later tests.
		Assert.Equal(BasicTouchControlManager.ControlMode.NONE, BasicTouchControlManager.currentControlMode);
		Host.Run(40f);
		Near(new Vector3(600, 1002, -10), cam.transform.position, 5f);  // 500 out and 500 up
		// The camera ends up facing (100, 502, -10), the last mount position it pulled away from.
		Near((new Vector3(100, 502, -10) - cam.transform.position).normalized, cam.transform.forward, 0.01f);
		BasicTouchControlManager.currentControlMode = BasicTouchControlManager.ControlMode.AIRCRAFT;
	}

	[Fact]
	public void SmoothFollowSettlesBehindAndAboveItsTargetLookingAtIt()
	{
		Host.Reset();
		SimAircraft acf = Plane(new Vector3(0, 100, 0));
		// Yaw 90 points the plane's forward along +x, so behind is -x: the expected (-10, 105, 0)
		// is 10 behind and 5 above the plane at (0, 100, 0).
		acf.transform.parent.eulerAngles = new Vector3(0, 90, 0);
		GameObject cam = Obj("ChaseCam");
		SmoothFollowCSharp follow = cam.AddComponent<SmoothFollowCSharp>();
		follow.targetTag = follow.lookAtTargetTag = "Player";
		cam.SetActive(true);
		Host.Run(8f);
		Near(new Vector3(-10, 105, 0), cam.transform.position);
		// Looking from (-10, 105, 0) to the plane at (0, 100, 0) gives the direction (10, -5, 0).
		Near(new Vector3(10, -5, 0).normalized, cam.transform.forward, 0.01f);
	}

	[Fact]
	public void HeliAutopilotLetsTiltPanTheMountUntilItIsSwitchedOff()
	{
		Host.Reset();
		// The three input senses are static, so they are saved here and restored just before the
		// final assertion.
		float sense = GlobalInput.accelInputSense, ail = GlobalInput.inputAilSense, ele = GlobalInput.inputEleSense;
		GlobalInput.accelInputSense = GlobalInput.inputAilSense = GlobalInput.inputEleSense = 1f;
		// The calibration offsets are zeroed and the Z axis is left out, so only the acceleration
		// set below feeds the input module.
		InputModuleController.aileronCalibrate = InputModuleController.elevatorCalibrate = 0f;
		InputModuleController.useAccleroZ = false;
		Prefabs.Hud();
		NewEnv();
		GameObject input = Obj("InputModule");
		// Each child gets the tag of the control it stands for and the component that control
		// needs: TouchReceiver on the rudder and throttle, TextMesh on the throttle readout.
		Obj("Rudder", input, 0, 0, 0, "uiControlRudder").AddComponent<TouchReceiver>();
		Obj("Throttle", input, 0, 0, 0, "uiControlThrottle").AddComponent<TouchReceiver>();
		Obj("ThrottleText", input, 0, 0, 0, "uiDisplayThrottle").AddComponent<TextMesh>();
		input.AddComponent<InputModuleController>();
		input.SetActive(true);
		GameObject prefab = Prefabs.Helicopter("heli");
		// The pan mount goes on the prefab, not on the copy. When the prefab is instantiated, its
		// reference to the prefab's own autopilot is remapped to the copy's autopilot, as Unity
		// does for references inside a cloned hierarchy.
		CameraMountAccelPan pan = Obj("GunnerMount", prefab).AddComponent<CameraMountAccelPan>();
		pan.heliAutoPilot = prefab.GetComponentInChildren<SimHeliAutoPilot>();
		pan.maxY = 30;
		GameObject heli = (GameObject)Object.Instantiate(prefab, new Vector3(0, 300, 0), Quaternion.identity);
		// Kinematic, so the helicopter stays at y 300 while the input runs.
		heli.GetComponent<Rigidbody>().isKinematic = true;
		// Fetched again from the instance, because the earlier pan pointed at the prefab's
		// component.
		pan = heli.GetComponentInChildren<CameraMountAccelPan>();
		Input.SetAcceleration(new Vector3(2.5f, 0.5f, 0));           // full right, 0.2 up
		Host.Run(0.5f);
		// The acceleration was already applied for half a second here, so the zero shows the mount
		// ignores tilt while the autopilot is off.
		Assert.Equal(Vector3.zero, pan.transform.localEulerAngles);     // autopilot off: no pan

		// Sending TouchTap with "tapAuto" to the autopilot turns it on, the same signal a tap on
		// the auto button gives.
		heli.GetComponentInChildren<SimHeliAutoPilot>().SendMessage("TouchTap", "tapAuto");
		Host.Step();
		// A single step is enough for pan.x to take up the vertical tilt.
		Assert.Equal(0.2f, pan.x, 3);
		Host.Run(1f);
		Assert.Equal(30f, pan.y);                                         // held at maxY
		Assert.Equal(new Vector3(pan.x, 30, 0), pan.transform.localEulerAngles);
		// A second tapAuto switches the autopilot off and resets the mount inside the SendMessage
		// call, before any step, as the next two assertions show.
		heli.GetComponentInChildren<SimHeliAutoPilot>().SendMessage("TouchTap", "tapAuto");
		Assert.Equal(Vector3.zero, pan.transform.localEulerAngles);
		Assert.Equal(0f, pan.x);
		Host.Step();                                                  // still tilted, autopilot off
		Input.SetAcceleration(Vector3.zero);
		Host.Step();                                                  // the module's values back to 0
		GlobalInput.accelInputSense = sense; GlobalInput.inputAilSense = ail; GlobalInput.inputEleSense = ele;
		Assert.Equal(Vector3.zero, pan.transform.localEulerAngles);
	}

	[Fact]
	public void EjectMountBacksOffToItsLimitAndTakesTheFollowTargetWithIt()
	{
		Host.Reset();
		// The seat is a root at y 300 and is activated on its own, before the mount is added under
		// it.
		GameObject seat = Obj("EjectSeat", null, 0, 300, 0);
		seat.SetActive(true);
		GameObject cine = Obj("CineRig");
		SmoothFollowCS follow = cine.AddComponent<SmoothFollowCS>();
		follow.target = seat.transform;
		cine.SetActive(true);
		GameObject mount = Obj("EjectMount", seat);
		EjectCameraMount eject = mount.AddComponent<EjectCameraMount>();
		eject.smoothFollow = follow;
		eject.tLookAt = seat.transform;
		mount.SetActive(true);
		Host.Step();
		// One step after start the mount sits 2 behind the seat on local z; six seconds later it
		// has backed off to its 25 limit and stays there.
		Assert.Equal(new Vector3(0, 0, 2), mount.transform.localPosition);
		Host.Run(6f);
		Assert.Equal(new Vector3(0, 0, 25), mount.transform.localPosition);
		// A forward of (0, 0, -1) means the mount, at +z from the seat, looks back at it.
		Near(Vector3.back, mount.transform.forward, 0.001f);
		// Destroying the mount also removes the seat within two steps; == null is Unity's check
		// for a destroyed object, since the C# reference itself stays set.
		Object.Destroy(mount);
		Host.Step();
		Host.Step();
		Assert.True(seat == null);
	}

	[Fact]
	public void ShakeAlternatesTheCameraWithFadingSwingsAndSettlesBack()
	{
		Host.Reset();
		GameObject mount = Obj("Mount", null, 0, 10, 0);
		// Tagged MainCamera, so Camera.main returns this camera for the BroadcastMessage below.
		GameObject camGo = Obj("Cockpit", mount, 0, 0, 0, "MainCamera");
		camGo.AddComponent<Camera>();
		cameraShaking shake = camGo.AddComponent<cameraShaking>();
		mount.SetActive(true);
		Host.Step();
		Camera.main.BroadcastMessage("ShakeCameraInOneSecond", 0.5f);   // as the g-meter does
		List<float> xs = new List<float>();
		for (int i = 0; i < 60; i++)
		{
			Host.Step();
			float x = camGo.transform.localPosition.x;
			// Records x only when it differs from the last recorded value (0 before any), so xs
			// holds each distinct swing in order and ignores steps where the camera holds still.
			if (x != (xs.Count == 0 ? 0f : xs[xs.Count - 1])) xs.Add(x);
		}
		// The first swing is the amplitude passed, on the negative side; the second has the
		// opposite sign and is divided by 1.1, i.e. 0.5 / 1.1.
		Assert.Equal(-0.5f, xs[0]);
		Assert.Equal(0.5f / 1.1f, xs[1], 4);
		Assert.Equal(31, xs.Count);                 // 30 ticks, then back to rest
		Assert.Equal(0f, xs[30]);
		// The shake counter is back at 0 once the camera has settled.
		Assert.Equal(0f, shake.counter);
	}

	[Fact]
	public void ScopeTapSwapsInTheScopeCameraAndAViewChangeClosesIt()
	{
		Host.Reset();
		Global.PlayerAircraftType = "land_fighter";
		AdvancedTouchControlController hud = Prefabs.Hud();
		BasicTouchControlManager basic = Object.FindObjectOfType<BasicTouchControlManager>();
		// Two sights are given, and opticalSight_index 1 on the scope's manager selects the
		// second, which the next assertion checks is the only one active.
		basic.opticalSights = new[] { Obj("Sight0", basic.gameObject), Obj("Sight1", basic.gameObject) };
		basic.SetControlMode(BasicTouchControlManager.ControlMode.AIRCRAFT);   // as the aircraft does
		// The scope button's listener is wired by hand here, so Invoke below calls TapViewScope.
		hud.btnViewScope.onClick.AddListener(hud.TapViewScope);
		Camera main = Camera.main;
		main.fieldOfView = 60;
		CameraController cockpit = main.gameObject.AddComponent<CameraController>();
		// The main camera's own controller is the first of the three views.
		CameraManager man = Manager(cockpit, Cam("Chase"), Cam("Outside"));
		GameObject scopeGo = Obj("Scope");
		Camera scope = scopeGo.AddComponent<Camera>();
		scopeGo.AddComponent<TeleScopeManager>().opticalSight_index = 1;
		scopeGo.SetActive(true);
		Assert.True(basic.opticalSights[1].activeSelf && !basic.opticalSights[0].activeSelf);
		Host.Step();
		// The scope camera starts disabled, even after a step.
		Assert.False(scope.enabled);

		hud.btnViewScope.onClick.Invoke();
		Host.Step();
		Assert.True(scope.enabled && !main.enabled && basic.panelBombSight.activeSelf);
		Assert.Equal(36f, scope.fieldOfView);                   // 60 × 60 / 100
		// Head-turn sense is 0.25 while the scope is up; it returns to 1 only after the scope
		// object is destroyed.
		Assert.Equal(0.25f, CameraMountZoomPan.telescopeHeadTurnSense);
		// A second tap closes the scope at once, without a step: the main camera is back and the
		// bomb-sight panel is hidden.
		hud.btnViewScope.onClick.Invoke();
		Assert.True(!scope.enabled && main.enabled && !basic.panelBombSight.activeSelf);

		hud.btnViewScope.onClick.Invoke();
		// Reopened, then a tapView sent to the camera manager changes the view; after one step the
		// scope camera is off and the manager's act flag is cleared.
		man.SendMessage("TouchTap", "tapView");
		Host.Step();
		Assert.False(scope.enabled || scopeGo.GetComponent<TeleScopeManager>().act);
		Object.Destroy(scopeGo);
		Host.Step();
		Assert.Equal(1f, CameraMountZoomPan.telescopeHeadTurnSense);
		// After the scope object is gone, the scope button is hidden too.
		Assert.False(hud.btnViewScope.gameObject.activeSelf);
	}

	[Fact]
	public void ClosedCanopySeenFromTheCockpitMufflesOutdoorSound()
	{
		Host.Reset();
		Prefabs.Hud();
		Camera.main.gameObject.layer = 10;                         // the cockpit view
		SimAircraft acf = Plane(Vector3.zero);
		GameObject plane = acf.transform.parent.gameObject;
		// The root is deactivated while the mixer, canopy and sound components are added, then
		// reactivated once every reference is set.
		plane.SetActive(false);
		AnimationMixer mixer = plane.AddComponent<AnimationMixer>();
		mixer.target = plane.AddComponent<Animation>();
		mixer.suspensionClipNames = new string[0];
		mixer.suspensionAnimators = new SuspensionAnimator[0];
		SimAutoCanopy canopy = Obj("Canopy", plane).AddComponent<SimAutoCanopy>();
		canopy.aniMixer = mixer;
		canopy.acf = acf;
		CanopyOpenCloseSFX sfx = canopy.gameObject.AddComponent<CanopyOpenCloseSFX>();
		sfx.simAutoCanopy = canopy;
		// A new mixer group; the test reads SFX_outdoor_vol back through its audioMixer.
		sfx.SFX_outdoor_mixer = new AudioMixerGroup();
		plane.SetActive(true);
		float vol;
		Host.Run(1f);
		// GetFloat must succeed and return 0 while the canopy is still open.
		Assert.True(sfx.SFX_outdoor_mixer.audioMixer.GetFloat("SFX_outdoor_vol", out vol) && vol == 0f);
		plane.BroadcastMessage("CloseCanopy");
		// 3.1 seconds lets the close finish before the -7 is read.
		Host.Run(3.1f);
		sfx.SFX_outdoor_mixer.audioMixer.GetFloat("SFX_outdoor_vol", out vol);
		Assert.Equal(-7f, vol);
		Camera.main.gameObject.layer = 0;                          // outside view
		// One step after leaving the cockpit layer the volume is back to 0, though the canopy is
		// still closed.
		Host.Step();
		sfx.SFX_outdoor_mixer.audioMixer.GetFloat("SFX_outdoor_vol", out vol);
		Assert.Equal(0f, vol);
	}

	[Fact]
	public void SmallEffectsSpinPickATextureAndPlayTheirSounds()
	{
		Host.Reset();
		GameObject radar = Obj("Radar");
		radar.AddComponent<AutoRotate>();
		// Two textures: the random choice only has to be one of them.
		Texture[] skins = { new Texture2D(), new Texture2D() };
		MeshRenderer hull = radar.AddComponent<MeshRenderer>();
		radar.AddComponent<RandomTexture>().textures = skins;
		AudioSource src = radar.AddComponent<AudioSource>();
		// Both clips last 3 seconds, so whichever is picked is still playing at the one-second
		// check.
		radar.AddComponent<PlayRandomSFXOnStart>().clips = new[] { new AudioClip { length = 3 }, new AudioClip { length = 3 } };
		GameObject flash = Obj("Flash", radar);
		// Flash is deactivated so PlayOnEnable's enable event comes only from SetActive(true) at
		// the end.
		flash.SetActive(false);
		PlayOnEnable onEnable = flash.AddComponent<PlayOnEnable>();
		onEnable.source = flash.AddComponent<AudioSource>();
		onEnable.clip = new AudioClip { length = 1 };
		radar.SetActive(true);
		Host.Run(1f);
		Assert.Equal(25f, radar.transform.eulerAngles.y, 2);        // 0.5° a physics step
		Assert.Contains(hull.material.GetTexture("_MainTex"), skins);
		Assert.True(src.isPlaying);
		Assert.False(onEnable.source.isPlaying);
		flash.SetActive(true);
		// Playback starts inside SetActive itself, before any step.
		Assert.True(onEnable.source.isPlaying);
	}

	[Fact]
	public void FadedSmokeIsLeftBehindOnceAndThenRemoved()
	{
		Host.Reset();
		GameObject missile = Obj("Missile");
		ParticleEmitter smoke = Obj("Smoke", missile).AddComponent<ParticleEmitter>();
		missile.AddComponent<ParticleAutoFade>().particleEmiter = smoke;
		missile.SetActive(true);
		missile.BroadcastMessage("FadeSmokeParticle");              // as the missile does at burnout
		// A second send checks the fade runs only once: the Single assertion shows no second
		// TimedDestroy is added.
		missile.BroadcastMessage("FadeSmokeParticle");
		Assert.False(smoke.emit);
		// The smoke is detached from the missile, so it no longer follows it.
		Assert.Null(smoke.transform.parent);
		Assert.Single(smoke.GetComponents<TimedDestroy>());
		Host.Run(30.1f);
		// 30.1 seconds on, the TimedDestroy has removed it; == null is Unity's destroyed-object
		// check.
		Assert.True(smoke == null);
	}

	[Fact]
	public void PropDiscShowsOnlyWhenSeenEdgeOn()
	{
		Host.Reset();
		// The graphics settings are static and are set to known values before the effect starts.
		GlobalGraphics.simplifyGraphic = 0;
		GlobalGraphics.isLowMemoryDevice = false;
		// From (0, 0, -50) the camera looks along the disc's z axis at the disc at the origin.
		GameObject camGo = Obj("Cam", null, 0, 0, -50, "MainCamera");
		camGo.AddComponent<Camera>();
		camGo.SetActive(true);
		GameObject prop = Obj("PropDisc");
		MeshRenderer disc = prop.AddComponent<MeshRenderer>();
		disc.material.SetColor("_Color", new Color(1, 1, 1, 1));
		PropAngleEffect fx = prop.AddComponent<PropAngleEffect>();
		fx.spinPropRenderer = Obj("Spin", prop).AddComponent<MeshRenderer>();
		prop.SetActive(true);
		Host.Step();
		Assert.False(disc.enabled);                                   // seen along the axis
		// From (50, 0, 0) the camera sees the disc edge-on, at a right angle to its axis.
		camGo.transform.position = new Vector3(50, 0, 0);
		Host.Step();
		Assert.True(disc.enabled);
		Assert.Equal(0.25f, disc.material.GetColor("_Color").a, 3);
		// With the spinning-prop renderer off, the disc hides whatever the viewing angle.
		fx.spinPropRenderer.enabled = false;
		Host.Step();
		Assert.False(disc.enabled);
	}

	[Fact]
	public void PilotHeadLeansBackUnderAccelerationAndReturns()
	{
		Host.Reset();
		SimAircraft acf = Plane(Vector3.zero);
		GameObject head = Obj("Head", acf.transform.parent.gameObject, 0, 1, 0);
		head.AddComponent<PilotHeadEffects>().acf = acf;
		Host.Step();
		for (int i = 0; i < 200; i++)
		{
			// ForceMode.Acceleration ignores mass, so each step adds 3 m/s² along +z whatever the
			// body weighs.
			acf.myRigid.AddForce(new Vector3(0, 0, 3), ForceMode.Acceleration);
			Host.Step();
		}
		Assert.Equal(-0.6f, head.transform.localPosition.z, 2);      // 3 m/s² × 0.2
		Host.Run(4f);
		// After four seconds without push the head is back at (0, 1, 0) within a millimetre.
		Near(new Vector3(0, 1, 0), head.transform.localPosition, 0.001f);
	}

	[Fact]
	public void LoaderAddsItsAssetUnderItselfWithinTenSeconds()
	{
		Host.Reset();
		GlobalGraphics.simplifyGraphic = 0;
		GlobalGraphics.isLowMemoryDevice = false;
		// The prefab registered under Props/Palm sits at (5, 5, 5), yet the loaded copy ends up at
		// the spot's (100, 0, 0), so the loader places it at itself.
		Host.NewPrefab("Props/Palm").transform.position = new Vector3(5, 5, 5);
		GameObject spot = Obj("PalmSpot", null, 100, 0, 0);
		spot.AddComponent<ResourcesLoader>().assetName = "Props/Palm";
		spot.SetActive(true);
		// Nothing after 1.9 s; by 10.1 s in total (1.9 + 8.2) the child is there.
		Host.Run(1.9f);
		Assert.Equal(0, spot.transform.childCount);
		Host.Run(8.2f);
		Assert.Equal(new Vector3(100, 0, 0), spot.transform.GetChild(0).position);
	}

	[Fact]
	public void FakeShadowShowsNearTheGroundUnlessRealShadowsOrSwitchedOff()
	{
		Host.Reset();
		// realtimeShadow is static: saved here and written back just before the last assertion.
		int real = GlobalGraphics.realtimeShadow;
		GlobalGraphics.realtimeShadow = 0;
		Obj("Sea", null, 0, 0, 0, "SeaLevel").SetActive(true);
		// A ground box on layer 8, centred at y -5 and 10 tall, so its top face is at y 0: the
		// plane is 5 above it at y 5 and 50 above it at y 50.
		GameObject ground = Obj("Ground", null, 0, -5);
		ground.layer = 8;
		ground.AddComponent<BoxCollider>().size = new Vector3(1000, 10, 1000);
		ground.SetActive(true);
		SimAircraft acf = Plane(new Vector3(0, 5, 0));
		GameObject go = Obj("Shadow", acf.transform.parent.gameObject);
		ShadowManager shadow = go.AddComponent<ShadowManager>();
		shadow.simAircraft = acf;
		shadow.shadowProjector = go.AddComponent<Projector>();
		ShadowSwitcher wings = go.AddComponent<ShadowSwitcher>();
		wings.shadowMaterial = new Material((Shader)null);
		wings.wingFold_Shadow = new Texture2D();
		Host.Run(0.6f);
		// The wing-fold texture ends up on the material's _ShadowTex slot.
		Assert.Same(wings.wingFold_Shadow, wings.shadowMaterial.GetTexture("_ShadowTex"));
		Assert.True(shadow.shadowProjector.enabled);
		acf.transform.parent.position = new Vector3(0, 50, 0);
		Host.Run(0.6f);
		Assert.False(shadow.shadowProjector.enabled);
		acf.transform.parent.position = new Vector3(0, 5, 0);
		// TurnOffFakeShadow keeps the projector off even with the plane back at 5 above the
		// ground.
		go.SendMessage("TurnOffFakeShadow");
		Host.Run(0.6f);
		Assert.False(shadow.shadowProjector.enabled);
		go.SendMessage("TurnOnFakeShadow");
		// Switched back on, but with real-time shadows enabled the fake shadow stays off.
		GlobalGraphics.realtimeShadow = 1;
		Host.Run(0.6f);
		GlobalGraphics.realtimeShadow = real;
		Assert.False(shadow.shadowProjector.enabled);
	}

	[Fact]
	public void TankTailCameraAimsTheTurretOnlyWhileItIsTheActiveView()
	{
		Host.Reset();
		// Static flag set so outside views are allowed.
		GlobalNetwork.isNoOutsideView = false;
		GameObject tank = Obj("Tank");
		GameObject turret = Obj("Turret", tank);
		GunTurretAIController ai = turret.AddComponent<GunTurretAIController>();
		ai.platformYaw = Obj("Yaw", turret).transform;
		ai.platformPitch = Obj("Pitch", ai.platformYaw.gameObject).transform;
		PlayableGunnerManager gunner = Obj("Gunner", turret).AddComponent<PlayableGunnerManager>();
		gunner.gunnerTurretController = ai;
		// With No_AI_control set, the tail camera steers the gunner's yaw and pitch, while
		// directControl stays false.
		gunner.No_AI_control = true;
		tank.SetActive(true);
		CameraController cam = Cam("TankTailCam");
		// Deactivated so the TankTailCamControl can be added and wired before it starts.
		cam.gameObject.SetActive(false);
		TankTailCamControl tail = cam.gameObject.AddComponent<TankTailCamControl>();
		tail.myPlayer = tank;
		tail.turretGunnerManager = gunner;
		// 141.42 is about 100√2, the aim spot's horizontal distance, so from the turret at the
		// origin it lies 45° right (x 100, z 100) and 45° up, which gives the asserted yaw 45 and
		// pitch -45.
		tail.turretAimSpot = Obj("AimSpot", null, 100, 141.42f, 100).transform;
		cam.gameObject.SetActive(true);
		// The tail camera is the first view the manager holds.
		CameraManager man = Manager(cam, Cam("Chase"), Cam("Outside"));
		Host.Run(3f);
		Assert.False(gunner.directControl);
		Assert.Equal(45f, gunner.yaw, 1);
		Assert.Equal(-45f, gunner.pitch, 1);

		man.SendMessage("TouchTap", "tapView");                     // another view: the turret stays
		tail.turretAimSpot.position = new Vector3(-100, 0, 100);
		Host.Run(1f);
		Assert.Equal(45f, gunner.yaw, 1);
		// The tail camera is not under the tank, yet destroying the tank removes its
		// TankTailCamControl within two steps.
		Object.Destroy(tank);
		Host.Step();
		Host.Step();
		Assert.True(tail == null);
	}

	[Fact]
	public void TakeoffTutorialCuesLiftOffWaypointsAndPaysOnLanding()
	{
		Host.Reset();
		// Prefs are cleared and silver set to 1000, so the 500 award shows as exactly 1500 below.
		PlayerPrefs.DeleteAll();
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		NaviText.isBusy = false;
		GlobalPilotProfile.SetSilverAmount(1000);
		GlobalPilotProfile._LoadSettings();
		Env env = NewEnv();
		GameObject tutMan = Obj("TutorialManager");
		MainGamePlayTutoriaManager basics = tutMan.AddComponent<MainGamePlayTutoriaManager>();
		basics.tutorialBasicControls = Obj("BasicControls", tutMan);
		basics.tutorialBasicControls.SetActive(false);
		tutMan.SetActive(true);
		GameObject tutGo = Obj("TakeoffLanding", env.gameObject);
		TutorialTakeoffLanding tut = tutGo.AddComponent<TutorialTakeoffLanding>();
		// WP_7 is the second waypoint: only WP_1 is listed in tut.waypoints, and WP_1's nextWP
		// points at WP_7.
		GameObject wp7 = Obj("WP_7", tutGo, 0, 0, 2000), wp1 = Obj("WP_1", tutGo, 0, 0, 1000);
		foreach (GameObject wp in new[] { wp7, wp1 })
		{
			// Each waypoint is a 100-unit trigger box, left inactive until the tutorial shows it.
			wp.AddComponent<BoxCollider>().size = Vector3.one * 100;
			wp.GetComponent<BoxCollider>().isTrigger = true;
			wp.AddComponent<WayPoint>().nextWP = wp == wp1 ? wp7 : null;
			wp.SetActive(false);
		}
		tut.waypoints = new[] { wp1.transform };
		tutGo.SetActive(true);
		SimAircraft acf = Plane(Vector3.zero);
		// A collider on the plane root lets the waypoint triggers register it.
		acf.transform.parent.gameObject.AddComponent<BoxCollider>();

		Host.Run(6.5f);
		Assert.Contains("Welcome to Pearl Harbor", env.texts);
		Assert.True(basics.tutorialRunning && basics.tutorialBasicControls.activeSelf);
		Host.Run(3f);
		// The throttle cue waits for the basics panel: it appears only after
		// End_TutorialBasicControls.
		Assert.DoesNotContain("Increase throttle to 100% power to start take-off.", env.texts);
		basics.End_TutorialBasicControls();                          // the basics panel is done
		Host.Run(1.1f);
		Assert.Contains("Increase throttle to 100% power to start take-off.", env.texts);
		acf.myRigid.velocity = new Vector3(0, 0, 29);
		Host.Run(1f);
		Assert.False(wp1.activeSelf);
		// At 29 along z the lift-off cue is not given and WP_1 stays hidden; at 31 the cue is
		// given and WP_1 appears, so the speed threshold lies between the two.
		acf.myRigid.velocity = new Vector3(0, 0, 31);
		Host.Run(1f);
		Assert.Contains("Now slightly pull up the control to lift off.", env.texts);
		Assert.True(wp1.activeSelf);

		acf.myRigid.velocity = Vector3.zero;
		foreach (GameObject wp in new[] { wp1, wp7 })
		{
			// Placing the plane inside each box in turn clears it; WP_7 becomes active only
			// through WP_1's nextWP.
			acf.transform.parent.position = wp.transform.position;
			Host.Run(0.1f);
			Assert.False(wp.activeSelf);
		}
		Assert.Contains("Nice job! Proceed to next waypoint", env.texts);
		Assert.Contains("You've earnt 500 XP", env.texts);
		Assert.Equal(1500, VelnodexCloud.GetInt("player_silverMedal_amount"));
		// GameStop arrives between 29 and 30.1 seconds after the landing.
		Host.Run(29f);
		Assert.DoesNotContain("GameStop", env.texts);
		Host.Run(1.1f);
		Assert.Contains("GameStop", env.texts);
	}

	[Fact]
	public void MissionHidesItsForcesAndReportsTheFailureItsControllerSends()
	{
		Host.Reset();
		// The static distribution and the controller's gameDist are both set to USAF.
		GlobalDist.gameDist = GlobalDist.GameDistribution.USAF;
		Env env = NewEnv();
		GameObject mission = Obj("Mission1", env.gameObject);
		// The mission is parented, so it would stay active; it is deactivated here so both
		// components are wired before they start.
		mission.SetActive(false);
		Mission1 m = mission.AddComponent<Mission1>();
		m.Fighters = Obj("Fighters", mission);
		m.Helis = Obj("Helis", mission);
		m.Troops = Obj("Troops", mission);
		Dyn_MissionController dyn = mission.AddComponent<Dyn_MissionController>();
		dyn.gameDist = GlobalDist.GameDistribution.USAF;
		dyn.missionObjective = new[] { "Bring the grunts in" };
		mission.SetActive(true);
		// Fighters, helis and troops are hidden as soon as the mission activates.
		Assert.False(m.Fighters.activeSelf || m.Helis.activeSelf || m.Troops.activeSelf);
		Host.Run(61f);                                                // no side-1 objective is left
		Assert.Contains("Bring the grunts in", env.texts);
		Assert.Contains("Mission failed!", env.texts);
		Assert.Contains("Main Objective Failed!", env.texts);
	}
}
