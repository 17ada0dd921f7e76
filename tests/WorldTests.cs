/*
 * Unity tests that build small scenes in code and drive them through the Host harness. They cover
 * camera view cycling, touch look and zoom, cockpit seat height, floating-origin recentring,
 * engine, wind and siren audio, music and click sounds, the day/night clock with its lights and
 * colours, distance grouping, terrain LOD and game time scale. Each test starts with Host.Reset,
 * then advances time with Host.Step for single frames or Host.Run for seconds. Most objects are
 * built inactive, wired, then activated, so their components' Awake and OnEnable see the assigned
 * fields.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
	// The player's aircraft as its prefab root holds it: tagged, with a rigidbody at a steady speed.
	static GameObject Aircraft(Vector3 position, Vector3 velocity)
	{
		// Gravity is off so the velocity set here stays the aircraft's speed for the whole test,
		// which the speed-based expectations depend on: 100 m/s for the fly-by placement, 50 m/s
		// in the audio test.
		GameObject go = new GameObject("P51D");
		go.tag = "Player";
		go.transform.position = position;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.useGravity = false;
		rb.velocity = velocity;
		return go;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		// worldPositionStays false keeps the child's local transform at identity, so it sits
		// exactly at its parent.
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	static CameraController Cam(GameObject parent, string name)
	{
		// Each view is a Camera plus a CameraController on one child object, with an AudioListener
		// beside them. The controller is returned because the manager takes controllers, and tests
		// reach the camera back through GetComponent.
		CameraController c = Child<Camera>(parent, name).gameObject.AddComponent<CameraController>();
		c.gameObject.AddComponent<AudioListener>();
		return c;
	}

	// The scene's camera manager over the given view controllers, shadow distances per view.
	static CameraManager Manager(CameraController cine, params CameraController[] views)
	{
		GameObject go = new GameObject("CameraManager");
		// Inactive while its fields are assigned, so CameraManager wakes only after the view list
		// and the cine controller are in place.
		go.SetActive(false);
		go.tag = "CamManager";
		CameraManager m = go.AddComponent<CameraManager>();
		m.cameraControllers = views;
		m.cineviewController = cine;
		// All four quality levels share one array instance, so whichever level is active the
		// shadow distance depends only on the view index: 50, 150 and 300 for views 0, 1 and 2.
		m.shadowDistance_simple = m.shadowDistance_good = m.shadowDistance_beautiful = m.shadowDistance_fantastic = new[] { 50, 150, 300 };
		go.SetActive(true);
		return m;
	}

	// The look panel of the in-flight UI: the pointer tracker and the touch zoom/pan reader.
	static UITestPointerOver LookPanel()
	{
		GameObject go = new GameObject("LookPanel");
		go.SetActive(false);
		UITestPointerOver over = go.AddComponent<UITestPointerOver>();
		// pointOver is set before activation so the touch reader has its pointer tracker from the
		// first frame.
		go.AddComponent<CameraZoomPanTouchController>().pointOver = over;
		go.SetActive(true);
		return over;
	}

	static void Finger(UITestPointerOver over, bool down, int id = 0)
	{
		// An event without an EventSystem is enough here; only pointerId differs between fingers,
		// so ids 0 and 1 model a two-finger gesture.
		PointerEventData e = new PointerEventData(null) { pointerId = id };
		if (down) over.OnPointerDown(e); else over.OnPointerUp(e);
	}

	[Fact]
	public void ViewTapsCycleCockpitOutsideAndCineView()
	{
		Host.Reset();
		GlobalNetwork.isNoOutsideView = false;
		QualitySettings.SetQualityLevel(3, true);
		LookPanel();
		GameObject plane = Aircraft(new Vector3(0, 1000, 0), new Vector3(0, 0, 100));
		GameObject rig = new GameObject("CineView");
		rig.SetActive(false);
		ViewModeController mode = rig.AddComponent<ViewModeController>();
		mode.smoothFollow = rig.AddComponent<SmoothFollowCS>();
		mode.smoothFollow.target = plane.transform;
		CameraController cine = Cam(rig, "CineCam");
		mode.tCamera = cine.transform;
		mode.camZoomPan = cine.gameObject.AddComponent<CameraMountZoomPan>();
		rig.SetActive(true);
		GameObject views = new GameObject("Views");
		CameraController[] cams = { Cam(views, "Cockpit"), Cam(views, "Chase"), Cam(views, "Outside") };
		CameraManager man = Manager(cine, cams);
		// After one frame the cockpit view, index 0, is expected to be on, with the outside and
		// cine cameras off.
		Host.Step();
		Assert.True(cams[0].GetComponent<Camera>().enabled);
		Assert.False(cams[2].GetComponent<Camera>().enabled || cine.GetComponent<Camera>().enabled);

		// The first tap is expected to go from index 0 straight to 2, skipping Chase. The shadow
		// distance then follows the per-view table, where entry 2 is 300.
		man.SendMessage("TouchTap", "tapView");
		Assert.Equal(2, man.index);
		Assert.True(cams[2].GetComponent<Camera>().enabled);
		Assert.False(cams[0].GetComponent<Camera>().enabled);
		Assert.Equal(300f, QualitySettings.shadowDistance);

		man.SendMessage("TouchTap", "tapView");
		// the fly-by view: placed 5 s ahead of the aircraft on its flight path, all view cameras off
		Assert.True(cine.GetComponent<Camera>().enabled);
		Assert.False(cams[2].GetComponent<Camera>().enabled);
		// At 100 m/s along z, 5 s ahead is 500 m, so from (0,1000,0) the rig lands at
		// (0,1000,500).
		Assert.Equal(plane.transform.position + new Vector3(0, 0, 500), rig.transform.localPosition);
		Assert.False(mode.smoothFollow.isFollowing);

		// A third tap wraps back to the cockpit view and turns the cine camera off.
		man.SendMessage("TouchTap", "tapView");
		Assert.Equal(0, man.index);
		Assert.True(cams[0].GetComponent<Camera>().enabled);
		Assert.False(cine.GetComponent<Camera>().enabled);
	}

	// The cockpit view: a head mount in the aircraft, the camera under it with the zoom controller.
	static CameraMountZoomPan CockpitMount(GameObject plane, out Camera cam)
	{
		GameObject mount = new GameObject("CockpitMount");
		// Inactive while built so the mount's zoom/pan script and the camera components wake with
		// the camera already parented under the mount.
		mount.SetActive(false);
		mount.transform.SetParent(plane.transform, false);
		CameraMountZoomPan pan = mount.AddComponent<CameraMountZoomPan>();
		// Head turns are read from the mount's rotation and zoom from this camera's field of view,
		// as the tests assert.
		cam = Child<Camera>(mount, "CockpitCam");
		cam.gameObject.AddComponent<CameraController>();
		cam.gameObject.AddComponent<CameraZoomController>();
		mount.SetActive(true);
		return pan;
	}

	[Fact]
	public void DragTurnsTheHeadPinchZoomsAndZoomPanTapResetsBoth()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll(); // default look sensitivity 0.5
		float fov = GlobalGraphics.fieldOfView;
		// A fieldOfView setting of 0.6 is asserted to give a 60° camera; the previous value is
		// kept in fov and restored before the final assertions.
		GlobalGraphics.fieldOfView = 0.6f;
		// A 1280-pixel width makes the 128-pixel drag below exactly a tenth of the screen.
		Screen.SetResolution(1280, 720, false);
		UITestPointerOver over = LookPanel();
		GameObject plane = Aircraft(new Vector3(0, 1000, 0), Vector3.zero);
		Camera cam;
		CameraMountZoomPan pan = CockpitMount(plane, out cam);
		CameraManager man = Manager(null, cam.GetComponent<CameraController>());
		Host.Step();
		Assert.Equal(60f, cam.fieldOfView, 3);

		// a one-finger drag of a tenth of the screen width to the left turns the head
		Finger(over, true);
		// One touch carrying only a delta, read during the Host.Step while finger 0 is down over
		// the look panel.
		Input.SetTouches(new Touch { deltaPosition = new Vector2(-128, 0) });
		Host.Step();
		Input.SetTouches();
		Finger(over, false);
		Host.Step();
		// Worked: 2 × 200 × 0.1 = 40, × 0.5 = 20, × 60/70 ≈ 0.857 gives −17.14°. Unity reports
		// localEulerAngles in 0..360, so y reads 360 − 17.14 = 342.86.
		float yaw = -(2 * 200 * 0.1f) * 0.5f * (60f / 70f); // rotate speed, sensitivity, zoom factor
		Assert.Equal(360 + yaw, pan.transform.localEulerAngles.y, 2);

		// fingers spreading apart zoom in
		Host.Run(0.3f);
		Finger(over, true, 0);
		Finger(over, true, 1);
		Input.SetTouches(new Touch { position = new Vector2(100, 0) }, new Touch { position = new Vector2(300, 0), deltaPosition = new Vector2(360, 0) });
		Host.Step();
		Input.SetTouches();
		Finger(over, false, 1);
		Finger(over, false, 0);
		Host.Step();
		// Expected 45°: the pinch narrows the 60° field by 15.
		Assert.Equal(60f - 0.5f * 30f, cam.fieldOfView, 3);

		// tapZoomPan is expected to put the mount back to 0° yaw and the camera back to 60° within
		// one frame.
		man.SendMessage("TouchTap", "tapZoomPan");
		Host.Step();
		GlobalGraphics.fieldOfView = fov;
		Assert.Equal(0f, pan.transform.localEulerAngles.y, 3);
		Assert.Equal(60f, cam.fieldOfView, 3);
	}

	[Fact]
	public void SeatRisesAboveItsDefaultHeightWhenTheGearIsDown()
	{
		Host.Reset();
		LookPanel();
		GameObject plane = Aircraft(Vector3.zero, Vector3.zero);
		GameObject gearGo = new GameObject("Gear");
		gearGo.SetActive(false);
		SimLandingGear gear = gearGo.AddComponent<SimLandingGear>();
		// Gear starts up; the seat should hold its 0.3 default until the gear goes down.
		gear.gearDown = false;
		Camera cam;
		CameraMountZoomPan pan = CockpitMount(plane, out cam);
		pan.gameObject.SetActive(false); // the same mount, with the body-move script on it
		// The mount is deactivated first so CameraMountBodyMove wakes with simLandingGear and
		// defaultSeatHeight already set.
		CameraMountBodyMove body = pan.gameObject.AddComponent<CameraMountBodyMove>();
		body.simLandingGear = gear;
		body.defaultSeatHeight = 0.3f;
		pan.gameObject.SetActive(true);

		// 15 s lets the seat height settle before each check; with the gear down it is expected
		// 0.05 above default, at 0.35.
		Host.Run(15);
		Assert.Equal(0.3f, body.transform.localPosition.y, 2);
		gear.gearDown = true;
		Host.Run(15);
		Assert.Equal(0.35f, body.transform.localPosition.y, 2);
	}

	[Fact]
	public void FloatingOriginRecentresRootsUnlessSwitchedOff()
	{
		// Runs once with recentring on and once off, each pass starting from Host.Reset.
		foreach (bool active in new[] { true, false })
		{
			Host.Reset();
			// The real platform is saved here and put back after the single frame, before the
			// assertions.
			RuntimePlatform platform = Host.Platform;
			Host.Platform = RuntimePlatform.OSXEditor; // the one place the switch is honoured
			GameObject plane = Aircraft(new Vector3(1100, 500, 0), Vector3.zero);
			GameObject camGo = new GameObject("MainCamera");
			camGo.SetActive(false);
			camGo.tag = "MainCamera";
			camGo.transform.SetParent(plane.transform, false);
			// The camera's world position is (1100,500,0) + (0,2,−10) = (1100,502,−10), the shift
			// expected when recentring is active.
			camGo.transform.localPosition = new Vector3(0, 2, -10);
			CameraController cc = camGo.AddComponent<Camera>().gameObject.AddComponent<CameraController>();
			FloatingOrigin origin = camGo.AddComponent<FloatingOrigin>();
			origin.isActive = active;
			origin.camMan = Manager(null, cc);
			camGo.SetActive(true);
			GameObject ship = new GameObject("Ship");
			ship.transform.position = new Vector3(1500, 0, 0);
			GameObject ui = new GameObject("Canvas");
			// The UI-layer object is expected to keep its position in both passes.
			ui.layer = LayerMask.NameToLayer("UI");
			ui.transform.position = new Vector3(5, 5, 0);
			Host.Step();
			Host.Platform = platform;

			Vector3 shift = active ? new Vector3(1100, 502, -10) : Vector3.zero;
			// When active, roots move by minus the camera's world position, putting the camera at
			// the origin. The ship goes from x 1500 to 400 and the plane to (0,−2,10), while the
			// camera keeps its local offset because it moves with its parent.
			Assert.Equal(new Vector3(1500, 0, 0) - shift, ship.transform.position);
			Assert.Equal(new Vector3(1100, 500, 0) - shift, plane.transform.position);
			Assert.Equal(new Vector3(0, 2, -10), camGo.transform.localPosition);
			Assert.Equal(new Vector3(5, 5, 0), ui.transform.position);
		}
	}

	[Fact]
	public void EngineWindAndSirenSoundsFollowSpeedAfterTheStartSilence()
	{
		Host.Reset();
		GameObject plane = Aircraft(new Vector3(0, 1000, 0), new Vector3(0, 0, 50));
		// Built inactive so the audio controllers wake with their rigidbody and source references
		// set.
		plane.SetActive(false);
		Rigidbody rb = plane.GetComponent<Rigidbody>();
		AudioSource engine = plane.AddComponent<AudioSource>();
		AudioSourceControlBySpeed bySpeed = plane.AddComponent<AudioSourceControlBySpeed>();
		bySpeed.rig_platform = rb;
		bySpeed.idleEngineSound = Child<AudioSource>(plane, "Idle");
		AudioSource wind = Child<AudioSource>(plane, "Wind");
		wind.gameObject.AddComponent<WindNoiseController>().rig = rb;
		AudioSource siren = Child<AudioSource>(plane, "Siren");
		siren.gameObject.AddComponent<AirSirenController>().rigVehicle = rb;
		plane.SetActive(true);
		GameObject camGo = new GameObject("Camera");
		camGo.AddComponent<Camera>();
		camGo.AddComponent<CameraController>(); // silences the scene's sounds for 5 s

		// At 4 s all three sources are still off inside the silence; by 8 s they are on. At a
		// steady 50 m/s the expected levels work out as 50/100 = 0.5, 0.8 + 50 × 0.005 = 1.05,
		// 50/200 = 0.25 and 50 × 0.015 = 0.75.
		Host.Run(4);
		Assert.False(engine.enabled || wind.enabled || siren.enabled);
		Host.Run(4);
		Assert.True(engine.enabled && wind.enabled && siren.enabled);
		Assert.Equal(0.5f, engine.volume, 3);      // full volume at 100 m/s
		Assert.Equal(1.05f, engine.pitch, 2);      // 0.8 + speed × 0.005 at steady speed
		// The idle engine source is expected to track the main engine's pitch.
		Assert.Equal(engine.pitch, bySpeed.idleEngineSound.pitch);
		Assert.Equal(0.25f, wind.volume, 3);       // speed / 200
		Assert.Equal(0.75f, siren.volume, 2);      // speed × 0.015 once ramped up
	}

	[Fact]
	public void BackgroundMusicSetsTheMixersAndPlaysUnlessMusicIsOff()
	{
		Host.Reset();
		// After 3.5 s these values are expected on the mixers: musicVol −10 on the music group's
		// mixer, sfxVol −5 on the sfx group's.
		GlobalGamePlay.musicVol = -10f;
		GlobalGamePlay.sfxVol = -5f;
		GameObject go = new GameObject("BGMusic");
		go.SetActive(false);
		BGMusicManager music = go.AddComponent<BGMusicManager>();
		music.audioSource = go.AddComponent<AudioSource>();
		// Two 120 s clips; the test only requires the playing clip to be one of them, not which
		// one.
		music.musicSet1 = new[] { new AudioClip { length = 120 }, new AudioClip { length = 120 } };
		music.musicAudioGroup = new AudioMixerGroup();
		music.sfxAudioGroup = new AudioMixerGroup();
		go.SetActive(true);

		Host.Run(3.5f);
		float v;
		Assert.True(music.musicAudioGroup.audioMixer.GetFloat("musicVol", out v) && v == -10f);
		Assert.True(music.sfxAudioGroup.audioMixer.GetFloat("sfxVol", out v) && v == -5f);
		Assert.True(music.audioSource.isPlaying);
		Assert.Contains(music.audioSource.clip, music.musicSet1);

		// Lowering musicVol to −40 is expected to disable the music source within 4 s; musicVol is
		// then left at 0 for later tests.
		GlobalGamePlay.musicVol = -40f;
		Host.Run(4);
		Assert.False(music.audioSource.enabled);
		GlobalGamePlay.musicVol = 0f;
	}

	[Fact]
	public void ClickPlaysTheClickClipOnTheAssignedSource()
	{
		Host.Reset();
		GameObject go = new GameObject("ButtonBack");
		go.SetActive(false);
		Button button = go.AddComponent<Button>();
		ButtonClickSound click = go.AddComponent<ButtonClickSound>();
		click.clickSound = new AudioClip { length = 0.2f };
		click._audioSource = new GameObject("UIAudio").AddComponent<AudioSource>();
		// PlaySound is hooked by hand, so invoking onClick drives it as a press would. It is
		// expected to load clickSound into _audioSource and start playback.
		button.onClick.AddListener(click.PlaySound);
		go.SetActive(true);

		button.onClick.Invoke();
		Assert.Same(click.clickSound, click._audioSource.clip);
		Assert.True(click._audioSource.isPlaying);
	}

	// The environment rig: the sun clock following the player, one colour controller feeding the
	// colour applier, cockpit and runway lights.
	sealed class World
	{
		public SunMoonController clock;
		public GenericDayNightColorController colors;
		public EnvColorController env;
		public Light sun, cockpitLight, taxLight;
		public Material panel;
		public GameObject runway;
	}

	static World BuildWorld()
	{
		World w = new World();
		// The clock follows this aircraft; the Realistic test expects the SunMoon object at y 800.
		Aircraft(new Vector3(0, 800, 0), Vector3.zero);
		GameObject env = new GameObject("Env");
		env.SetActive(false);
		w.colors = env.AddComponent<GenericDayNightColorController>();
		w.colors.colorDawn = new Color(1, 0.5f, 0.3f, 0.4f);
		w.colors.colorNoon = new Color(1, 0.9f, 0.8f, 0.5f);
		w.colors.colorNight = new Color(0, 0, 0.2f, 0.1f);
		GameObject envColor = new GameObject("EnvColor");
		envColor.transform.SetParent(env.transform, false);
		EnvColorController e = w.env = envColor.AddComponent<EnvColorController>();
		// One colour controller feeds every slot, so sun, fog, sky and the rest take its current
		// colour. That is why the Easy test can compare both the sun colour and the fog colour
		// with colorNoon.
		e.moonColorController = e.sunColorController = e.sunGlowColorController = e.sunFlareColorController = e.skyColorController = e.fogColorController
			= e.ceilingColorController = e.horizonColorController = e.ambientColorController = e.waterColorController = e.whiteSmokeColorController = e.hudController = w.colors;
		e.sunLight = w.sun = Child<Light>(env, "Sun");
		e.sunFlare = w.sun.gameObject.AddComponent<LensFlare>();
		e.sunGlow = Child<MeshRenderer>(env, "Glow");
		e.sky = Child<MeshRenderer>(env, "Sky");
		e.Horizon = Child<MeshRenderer>(env, "Horizon");
		// Shaderless materials serve as colour holders; the tests read the panel material's
		// _Color.
		e.moonMaterial = new Material((Shader)null);
		e.whiteSmokeMaterial = new Material((Shader)null);
		e.particle_materials = e.hud_materials = new Material[0];
		w.clock = Child<SunMoonController>(env, "SunMoon");
		w.clock.environmentColorController = e;
		CockpitLightController cockpit = Child<CockpitLightController>(env, "CockpitLights");
		cockpit.cockpitLight = w.cockpitLight = Child<Light>(env, "CockpitLight");
		cockpit.taxLight = w.taxLight = Child<Light>(env, "TaxiLight");
		cockpit.panelMaterial = w.panel = new Material((Shader)null);
		w.runway = new GameObject("RunwayLights");
		w.runway.transform.SetParent(env.transform, false);
		// The runway controller is handed the RunwayLights object, whose activeSelf the clock
		// tests check.
		Child<RunwayLightController>(env, "Runway").goRunwayLight = w.runway;
		// Everything under Env wakes together, once all references are set.
		env.SetActive(true);
		return w;
	}

	[Fact]
	public void RealisticClockRunsFromSixAndDawnLightsFollowIt()
	{
		Host.Reset();
		// With startHour −1 and Realistic mode, the assertions expect the clock to start at 6:00.
		GlobalDifficulty.startHour = -1f;
		GlobalGamePlayInterface.GameDiffMode diff = GlobalGamePlayInterface.gameDiffMode;
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
		World w = BuildWorld();
		// 22.1 s of running covers the 22 clock ticks counted below.
		Host.Run(22.1f);
		GlobalGamePlayInterface.gameDiffMode = diff;
		GlobalDifficulty.timeScale = 1f; // as the clock found it

		// first tick at the night rate (0.5 min/s), then 21 ticks at the day rate (0.25 min/s)
		Assert.Equal(6f + (0.5f + 21 * 0.25f) / 60f, GlobalDayNight.timeOfDay, 4);
		// Worked: 0.5 + 21 × 0.25 = 5.75 minutes, and 5.75/60 ≈ 0.0958 h, giving about 6.0958
		// while the hour stays 6.
		Assert.Equal(6f, GlobalDayNight.timeOfDay_hour);
		Assert.Equal(800f, w.clock.transform.position.y);
		// At dawn the colour target is colorDawn, the cockpit and taxi lights are on, the panel is
		// white and the runway lights show.
		Assert.Equal(w.colors.colorDawn, w.colors.targetColor);
		Assert.True(w.cockpitLight.gameObject.activeSelf && w.taxLight.gameObject.activeSelf);
		Assert.Equal(Color.white, w.panel.GetColor("_Color"));
		Assert.True(w.runway.activeSelf);
		Assert.True(w.env.gameObject.activeSelf);
	}

	[Fact]
	public void EasyClockStaysAtNoonWithColoursSnappedAndLightsOff()
	{
		Host.Reset();
		GlobalDifficulty.startHour = -1f;
		GlobalGamePlayInterface.GameDiffMode diff = GlobalGamePlayInterface.gameDiffMode;
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Easy;
		World w = BuildWorld();
		Host.Run(2);
		// Two seconds in, the colours have snapped to noon: the sun colour and the fog colour both
		// equal colorNoon.
		Assert.Equal(w.colors.colorNoon, w.sun.color);
		Assert.Equal(0.5f * 2f, w.sun.intensity, 4);
		Assert.Equal(w.colors.colorNoon, RenderSettings.fogColor);
		Host.Run(20);
		GlobalGamePlayInterface.gameDiffMode = diff;
		GlobalDifficulty.timeScale = 1f; // as the clock found it

		// Easy holds exactly noon; with the lights off the panel is mid-grey, 0.5, instead of
		// white.
		Assert.Equal(12f, GlobalDayNight.timeOfDay);
		Assert.False(w.cockpitLight.gameObject.activeSelf || w.taxLight.gameObject.activeSelf);
		Assert.Equal(new Color(.5f, .5f, .5f, 1f), w.panel.GetColor("_Color"));
		Assert.False(w.runway.activeSelf);
		Assert.False(w.env.gameObject.activeSelf); // the applier is switched off after 10 s
	}

	[Fact]
	public void DistanceGroupShowsItsChildrenOnlyNearThePlayer()
	{
		Host.Reset();
		GameObject plane = Aircraft(Vector3.zero, Vector3.zero);
		GameObject group = new GameObject("Harbour");
		group.SetActive(false);
		// The group sits at z 6000. With the player at 0 it is 6000 m away and hidden; at z 2000
		// it is 4000 m away and shown; at z 12000 it is 6000 m away again and hidden.
		group.transform.position = new Vector3(0, 0, 6000);
		PlayerDistanceGroupManager lod = group.AddComponent<PlayerDistanceGroupManager>();
		GameObject crane = new GameObject("Crane");
		crane.transform.SetParent(group.transform, false);
		group.SetActive(true);

		Host.Run(1.5f);
		Assert.False(crane.activeSelf);
		plane.transform.position = new Vector3(0, 0, 2000);
		Host.Run(1);
		Assert.True(crane.activeSelf);
		plane.transform.position = new Vector3(0, 0, 12000);
		Host.Run(1);
		Assert.False(crane.activeSelf);
	}

	[Fact]
	public void TerrainTilesSwapTexturesByCameraDistanceAndCullLayersByDistance()
	{
		Host.Reset();
		GameObject camGo = new GameObject("MainCamera");
		camGo.tag = "MainCamera";
		Camera cam = camGo.AddComponent<Camera>();
		camGo.AddComponent<CameraLayerCulling>();
		GameObject terrain = new GameObject("Terrain");
		MeshRenderer tile = Child<MeshRenderer>(terrain, "tile_3");
		// The tile is 10000 m from the camera at the origin; the expected texture at that range is
		// the LOD2 one.
		tile.transform.position = new Vector3(0, 0, 10000);
		GameObject trees = new GameObject("Trees");
		trees.transform.SetParent(tile.transform, false);
		Texture2D near = new Texture2D(), far = new Texture2D();
		// Textures are registered under keys made of a path field plus the tile's name, matching
		// LOD2_texture_path and LOD3_texture_path below.
		Host.RegisterPrefab("Terrain/LOD2/tile_3", near);
		Host.RegisterPrefab("Terrain/LOD3/tile_3", far);
		GameObject go = new GameObject("LODManager");
		go.SetActive(false);
		LODTerrainManager man = go.AddComponent<LODTerrainManager>();
		man.terrainParentGO = terrain;
		man.LOD2_texture_path = "Terrain/LOD2/";
		man.LOD3_texture_path = "Terrain/LOD3/";
		go.SetActive(true);

		Host.Run(1.2f);
		Assert.Same(near, tile.material.GetTexture("_MainTex"));
		// Layers 26 and 31 get the GlobalGraphics limits; layer 0 stays 0, which Unity treats as
		// using the far clip plane.
		Assert.Equal(GlobalGraphics.SuperCloseMaxDistance, cam.layerCullDistances[26]);
		Assert.Equal(GlobalGraphics.BackgroundMaxDistance, cam.layerCullDistances[31]);
		Assert.Equal(0f, cam.layerCullDistances[0]);

		// 1000 beyond TerrainLOD2MaxDistance switches the tile to the LOD3 texture while keeping
		// it and its Trees child on; 1000 beyond TerrainLOD3MaxDistance hides both.
		camGo.transform.position = new Vector3(0, 0, 10000 - (GlobalGraphics.TerrainLOD2MaxDistance + 1000));
		Host.Run(0.5f);
		Assert.Same(far, tile.material.GetTexture("_MainTex"));
		Assert.True(tile.enabled && trees.activeSelf);
		camGo.transform.position = new Vector3(0, 0, 10000 - (GlobalGraphics.TerrainLOD3MaxDistance + 1000));
		Host.Run(0.5f);
		Assert.False(tile.enabled || trees.activeSelf);
	}

	[Fact]
	public void TimeTapCyclesOneTwoFourTimesSpeed()
	{
		Host.Reset();
		GameObject go = new GameObject("TimeScale");
		go.AddComponent<GameTimeScaleManager>();
		go.AddComponent<NaviText>().guiStyle = new GUIStyle(); // the HUD text that shows "Time x2"
		// Each tapTime tap steps timeScale 1 → 2 → 4 → 1, so the test ends back at normal speed.
		go.SendMessage("TouchTap", "tapTime");
		Assert.Equal(2f, Time.timeScale);
		// One second of Host.Run at ×2 is asserted to advance Time.time by 2.
		Host.Run(1);
		Assert.Equal(2f, Time.time, 2);
		go.SendMessage("TouchTap", "tapTime");
		Assert.Equal(4f, Time.timeScale);
		go.SendMessage("TouchTap", "tapTime");
		Assert.Equal(1f, Time.timeScale);
	}
}
