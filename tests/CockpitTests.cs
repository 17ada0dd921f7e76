/*
 * Feeds tilt, slider, touch, drag and gamepad input into the player's controls and checks the
 * control values that land in the static fields of the touch and input-module controllers. For the
 * instruments, a SimAircraft with its flight model switched off holds fixed flight values. Gauges
 * are hung under it as inactive children, woken together, and their needle angles, texture offsets
 * and texts are read. Much of the state under test is static, so World resets it at the start of
 * each test and Dispose puts back the values the tests change. Expected readings are derived in
 * comments from the numbers set up in each test.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ATCC = AdvancedTouchControlController;
using Mode = BasicTouchControlManager.ControlMode;

// Controls, cockpit instruments and HUD: touch and tilt, gamepad, gauges, HUD texts.
public class CockpitTests : System.IDisposable
{
	// Leaves the statics these tests change as the game starts them.
	public void Dispose()
	{
		World();
		Host.Reset();
		Global.playerSide = 0;
		// The chained assignment zeroes all three statics.
		GlobalDayNight.timeOfDay = GlobalDayNight.timeOfDay_min = GlobalGameSession.gLoad = 0f;
		BasicTouchControlManager.currentControlMode = Mode.AIRCRAFT;
		// Both factors go back to 1; the control modes change them, for example to 0.1 for
		// vehicles and 0.5 for the static gun.
		HUDHightLightScript.radarRadiusFactor = CameraFreeMode.zoomOutRange_Factor = 1f;
		ATCC.useAccleroZ = false;
		ATCC.elevatorCalibrate = ATCC.throttleControl = 0f;
		ATCC.aileronControl = ATCC.elevatorControl = 0f;
		ATCC.vehicle_joyStick = Vector2.zero;
		InputModuleController.throttleControl = 0f;
	}

	/// <summary>
	/// Shared start for every test: clears saved preferences and selects Easy difficulty, so the
	/// HUD readouts show. It also clears any gamepad, HUD-off flag, stall text, busy navigation
	/// text and leftover rudder, and the device lies level with no touches.
	/// </summary>
	static void World()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Easy;
		// A sense of 1 is the normal rudder; -1 is the reversed option.
		GlobalInput.inputRudSense = 1f;
		GamePadMainController.gamePadAvailable = false;
		GlobalNetwork.isNoHUD = false;
		TextStallController.show = false;
		NaviText.isBusy = false;
		ATCC.rudderControl = InputModuleController.rudderControl = 0f;
		Input.SetAcceleration(Vector3.zero);
		Input.SetTouches();
	}

	static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// Parenting with worldPositionStays false keeps the new object at zero local offset under
		// its parent.
		if (parent)
			go.transform.SetParent(parent.transform, false);
		return go;
	}

	// The in-flight UI of the start's scene, with the unit labels the HUD gauges write.
	static ATCC Hud(Mode mode)
	{
		ATCC hud = Prefabs.Hud();
		// Each unit label is a child Text of the HUD.
		hud.textSPEEDUnit = Obj("SpeedUnit", hud.gameObject).AddComponent<Text>();
		hud.textALTUnit = Obj("AltUnit", hud.gameObject).AddComponent<Text>();
		// The mode is set after the labels exist, so the layout change sees a complete HUD.
		Object.FindObjectOfType<BasicTouchControlManager>().SetControlMode(mode);
		return hud;
	}

	// The flight state the instruments read; the flight model itself is off, so the fields stay as set.
	static SimAircraft Aircraft(float alt, float agl, float speed)
	{
		GameObject go = Obj("Aircraft");
		SimAircraft a = go.AddComponent<SimAircraft>();
		a.enabled = false;
		a.altitude = alt;
		a.altitudeAGL = agl;
		a.fwdAirspeed = speed;
		// A stall speed of 45 is what the stall tests fall below with 40 and 30.
		a.stallSpeed = 45f;
		a.maxAOA = 16f;
		SimAtmosphere atm = go.AddComponent<SimAtmosphere>();
		atm.enabled = false;
		// 1.225 is sea-level air density in kg/m³.
		atm.density = 1.225f;
		return a;
	}

	/// <summary>
	/// Creates the gauge on an inactive child of the aircraft, so its fields can be set before Wake
	/// activates it. Without a name, the child takes the component's type name.
	/// </summary>
	static T Gauge<T>(SimAircraft a, string name = null) where T : Component
	{
		GameObject go = Obj(name ?? typeof(T).Name, a.gameObject);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// DeltaAngle from 0 maps euler angles into -180..180, so 350° reads as -10°.
	/// </summary>
	static float Angle(Transform t, int axis) { return Mathf.DeltaAngle(0f, t.localEulerAngles[axis]); }
	/// <summary>
	/// Axis 2 is the z rotation, on which the dial needles turn.
	/// </summary>
	static float Angle(GameObject go) { return Angle(go.transform, 2); }

	/// <summary>
	/// Tape gauges scroll the main texture, so their reading is its offset.
	/// </summary>
	static Vector2 Offset(Renderer r) { return r.material.GetTextureOffset("_MainTex"); }

	static GameObject Needle(Component gauge) { return Obj("Needle", gauge.gameObject); }

	/// <summary>
	/// Only direct children are activated, which is where Gauge puts every gauge.
	/// </summary>
	static void Wake(SimAircraft a)
	{
		foreach (Transform t in a.transform)
			t.gameObject.SetActive(true);
	}

	static MeshRenderer Tape(GameObject parent) { return Obj("Tape", parent).AddComponent<MeshRenderer>(); }

	/// <summary>
	/// n entries from 0 in equal steps. For example, Table(36, 11) gives 0, 36, … 360.
	/// </summary>
	static float[] Table(float step, int n)
	{
		float[] t = new float[n];
		for (int i = 0; i < n; i++)
			t[i] = i * step;
		return t;
	}

	[Fact]
	public void TiltSlidersAndJoystickGiveTheControlValues()
	{
		World();
		// held at 30° forward when calibrating: that tilt is the elevator's zero
		Input.SetAcceleration(new Vector3(0f, -0.5f, -0.8f));
		ATCC hud = Hud(Mode.AIRCRAFT);
		Host.Step();
		// The y tilt at calibration becomes the elevator's zero.
		Assert.Equal(-0.5f, ATCC.elevatorCalibrate);

		Input.SetAcceleration(new Vector3(0.2f, -0.4f, -0.8f));
		UISliderLock thrLock = hud.sldThrottle.GetComponent<UISliderLock>();
		// The throttle is changed while the slider is held and released after one step.
		thrLock.OnPointerDown(new PointerEventData(null));
		hud.sldThrottle.value = 0.8f;
		Host.Step();
		thrLock.OnPointerUp(new PointerEventData(null));
		hud.sldRudder.value = -1f;
		// The drag is 200 px right and 75 px down from the stick's origin.
		hud.vehicle_joystickController.OnDrag(new PointerEventData(null) { position = new Vector2(200f, -75f) });
		Host.Run(1f);

		// tilt × accelerometer sense 3 × control sense 0.4
		Assert.Equal(0.24f, ATCC.aileronControl, 3);
		// The elevator reads the change from the calibrated -0.5: 0.1 × 1.2 = 0.12. The aileron's
		// 0.2 × 1.2 gives 0.24.
		Assert.Equal(0.12f, ATCC.elevatorControl, 3);
		Assert.Equal(0.8f, ATCC.throttleControl, 3);
		Assert.Equal("80%", hud.textTHRPercent.text);
		Assert.Equal(-1f, ATCC.rudderControl, 2);
		// a 1280 px screen gives the stick 125 px of travel
		Assert.Equal(1f, ATCC.vehicle_joyStick.x);
		Assert.Equal(-0.6f, ATCC.vehicle_joyStick.y, 4);

		// upright phone: the elevator follows the z axis instead
		Input.SetAcceleration(new Vector3(0f, -0.9f, 0.1f));
		// The listener is added here so that Invoke reaches TapCalibrate.
		hud.buttonCalibrate.onClick.AddListener(hud.TapCalibrate);
		hud.buttonCalibrate.onClick.Invoke();
		Input.SetAcceleration(new Vector3(0f, -0.9f, 0.2f));
		Host.Step();
		Assert.True(ATCC.useAccleroZ);
		// On the z axis the tilt went from 0.1 to 0.2; the 0.1 change times 1.2 gives 0.12, with
		// the elevator taking the negative sign.
		Assert.Equal(-0.12f, ATCC.elevatorControl, 3);
	}

	[Fact]
	public void ControlModePicksTheLayout()
	{
		World();
		ATCC hud = Hud(Mode.AIRCRAFT);
		BasicTouchControlManager basic = Object.FindObjectOfType<BasicTouchControlManager>();
		Assert.True(hud.panel_Airplane.activeSelf && hud.sldThrottle.gameObject.activeSelf);
		// The fuel info panel stays hidden in the aircraft layout.
		Assert.False(hud.infoPanelFuel.activeSelf);

		// a vehicle prefab carries InitControlMode, which switches the layout as it wakes
		GameObject tank = Obj("Tank");
		tank.SetActive(false);
		tank.AddComponent<InitControlMode>().controlMode = Mode.VEHICLE;
		tank.SetActive(true);
		Assert.True(hud.panel_Vehicle.activeSelf);
		Assert.False(hud.panel_Airplane.activeSelf);
		// The vehicle layout also narrows the free camera's zoom-out range to a tenth.
		Assert.Equal(0.1f, CameraFreeMode.zoomOutRange_Factor);

		basic.SetControlMode(Mode.STATIC_GUN);
		Assert.True(hud.gameObject.activeSelf);
		// The static gun keeps the HUD but hides the throttle and ejection sliders, and it halves
		// the radar highlight radius.
		Assert.False(hud.sldThrottle.gameObject.activeSelf || hud.sldEjectL.gameObject.activeSelf);
		Assert.Equal(0.5f, HUDHightLightScript.radarRadiusFactor);

		basic.SetControlMode(Mode.SPECTATOR);
		// A spectator gets no HUD, only the button to step to the next aircraft.
		Assert.False(hud.gameObject.activeSelf);
		Assert.True(basic.buttonNextAircraft.gameObject.activeSelf);
	}

	// An orthographic UI camera looking down +z; 72 px a unit on the 1280×720 screen.
	static TouchInput TouchScreen()
	{
		Camera cam = Obj("UICamera").AddComponent<Camera>();
		cam.orthographic = true;
		GameObject go = Obj("TouchInput");
		go.SetActive(false);
		TouchInput ti = go.AddComponent<TouchInput>();
		ti.firstCamera = cam;
		// Activated after the camera is set, so the input component wakes with its camera.
		go.SetActive(true);
		return ti;
	}

	static AudioSource Sound(GameObject go)
	{
		AudioSource s = go.AddComponent<AudioSource>();
		// A clip of length 1 gives PlayOnTap something to play, so isPlaying can be checked.
		s.clip = new AudioClip { length = 1f };
		return s;
	}

	static TouchReceiver Button(string name, float x, float y)
	{
		GameObject go = Obj(name);
		// At z = 1 the button lies in front of the camera. Its 1 × 1 collider covers a 72 px
		// square on screen.
		go.transform.position = new Vector3(x, y, 1f);
		go.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.2f);
		return go.AddComponent<TouchReceiver>();
	}

	static void Touch(TouchPhase phase, float x, float y)
	{
		// Units become pixels from the screen centre at 72 px each, so (-3, 0) is (424, 360).
		// Touches are cleared after the step, so each call is a single frame of touch.
		Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = new Vector2(640f + x * 72f, 360f + y * 72f) });
		Host.Step();
		Input.SetTouches();
	}

	[Fact]
	public void TapsReachTheirTargetsAndLongPressesDoNot()
	{
		World();
		TouchScreen();
		// a check box button: its own tap toggles it
		TouchReceiver box = Button("chkSound", -3f, 0f);
		box.allowTap = true;
		box.gameObject.AddComponent<TouchCheckBox>();
		box.gameObject.AddComponent<MeshRenderer>();
		// a tap button whose target plays a sound
		TouchReceiver horn = Button("tapHorn", 3f, 0f);
		horn.allowTap = true;
		horn.touchEventTarget = Obj("Horn");
		Sound(horn.touchEventTarget);
		horn.touchEventTarget.AddComponent<PlayOnTap>();
		// One step so the receivers and input are awake before the first touch.
		Host.Step();

		Touch(TouchPhase.Began, -3f, 0f);
		Touch(TouchPhase.Ended, -3f, 0f);
		// An extra step lets the check box show its new state.
		Host.Step();
		Assert.True(box.GetComponent<TouchCheckBox>().state);
		// The renderer is enabled while the box is checked.
		Assert.True(box.GetComponent<Renderer>().enabled);

		Touch(TouchPhase.Began, 3f, 0f);
		Touch(TouchPhase.Ended, 3f, 0f);
		// A tap on the horn button reaches its target, which plays its sound.
		Assert.True(horn.touchEventTarget.GetComponent<AudioSource>().isPlaying);
		// a press held past 2 s is a hold, not a tap: the box stays as it is
		Touch(TouchPhase.Began, -3f, 0f);
		// The finger rests on the box for 2.5 s before lifting.
		Host.Run(2.5f);
		Touch(TouchPhase.Ended, -3f, 0f);
		Assert.True(box.GetComponent<TouchCheckBox>().state);
	}

	// The touch module's rudder and throttle knobs (±0.25 of travel), dragged by a finger.
	[Fact]
	public void TouchKnobsDriveTheInputModule()
	{
		World();
		TouchScreen();
		TouchReceiver rudder = Button("Rudder", -4f, -2f);
		rudder.tag = "uiControlRudder";
		TouchReceiver thr = Button("Throttle", 4f, -2f);
		thr.tag = "uiControlThrottle";
		TextMesh display = Obj("ThrottleText").AddComponent<TextMesh>();
		display.tag = "uiDisplayThrottle";
		Obj("InputModule").AddComponent<InputModuleController>();
		GlobalInput.inputRudSense = -1f; // the reverse-rudder option
		Host.Step();

		Touch(TouchPhase.Began, 4f, -2f);
		// The throttle finger ends 0.2 units above where it began, and the rudder finger 0.25
		// units to the left.
		Touch(TouchPhase.Moved, 4f, -1.9f);
		Touch(TouchPhase.Moved, 4f, -1.8f);
		Touch(TouchPhase.Moved, 4f, -1.8f);
		Touch(TouchPhase.Ended, 4f, -1.8f);
		Touch(TouchPhase.Began, -4f, -2f);
		Touch(TouchPhase.Moved, -4f, -2f);
		Touch(TouchPhase.Moved, -4.25f, -2f);
		Touch(TouchPhase.Moved, -4.25f, -2f);
		Host.Run(1f);

		Assert.Equal(0.4f, InputModuleController.throttleControl, 2);
		// The display text has two spaces after THR and rounds to a whole percent.
		Assert.Equal("THR  40%", display.text);
		// the knob went half left: reversed, the rudder goes half right
		Assert.Equal(-0.5f, rudder.output.x, 2);
		Assert.Equal(-0.5f, InputModuleController.rudderControl, 2);
	}

	[Fact]
	public void ReversedKnobGivesTheOppositeOutput()
	{
		World();
		TouchScreen();
		TouchReceiver knob = Button("Knob", 0f, 0f);
		knob.ReverseX = true;
		Host.Step();
		Touch(TouchPhase.Began, 0f, 0f);
		Touch(TouchPhase.Moved, 0.1f, 0f);
		Touch(TouchPhase.Moved, 0.2f, 0f);
		Touch(TouchPhase.Moved, 0.2f, 0f);
		// The knob follows the finger 0.2 units to the right, while the reversed output is -0.4:
		// twice the travel, with the opposite sign.
		Assert.Equal(0.2f, knob.transform.localPosition.x, 3);
		Assert.Equal(-0.4f, knob.output.x, 3);
	}

	[Fact]
	public void GamepadTakesOverAndItsButtonsReachTheCockpit()
	{
		World();
		ATCC hud = Hud(Mode.AIRCRAFT);
		GameObject boxGo = Obj("MessageBox");
		boxGo.SetActive(false);
		MessageBoxCaller box = boxGo.AddComponent<MessageBoxCaller>();
		box.panel = Obj("Panel", boxGo);
		box.txtMessage = box.panel.AddComponent<Text>();
		box.btnOK = Obj("OK", box.panel).AddComponent<Button>();
		// Activated after the panel, text and button are wired.
		boxGo.SetActive(true);

		GameObject pad = Obj("GamePad");
		pad.SetActive(false);
		pad.AddComponent<GamePadCursorController>();
		// The gamepad shows its connect and disconnect notices through this message box.
		pad.AddComponent<GamePadMainController>().msgBoxCaller = boxGo;
		GamePadMainGamePlayController play = pad.AddComponent<GamePadMainGamePlayController>();
		pad.SetActive(true);

		// the cockpit's fire and gear buttons, aimed at the weapons and a gear horn
		GameObject acf = Obj("Aircraft");
		WeaponsManager wm = Obj("Weapons", acf).AddComponent<WeaponsManager>();
		// Inactive while its weapon list and fire message are set.
		wm.gameObject.SetActive(false);
		GameObject gun = Obj("Gun", wm.gameObject);
		GameObject flash = Obj("MuzzleFlash");
		flash.SetActive(false);
		// The flash object turning active is how the test sees the gun being triggered.
		gun.AddComponent<GOEnableOnEnable>().enableTarget = flash;
		wm.Weapons = new[] { gun };
		wm.Gunsights = new GameObject[0];
		wm.fireMessage = "Trigger";
		wm.gameObject.SetActive(true);
		TouchReceiver fire = Obj("tapFire").AddComponent<TouchReceiver>();
		// The tags are how the gamepad's fire and gear inputs find these receivers in this test;
		// each receiver sends on to its touchEventTarget.
		fire.tag = "uiControlFire";
		fire.touchEventTarget = wm.gameObject;
		TouchReceiver gear = Obj("tapGear").AddComponent<TouchReceiver>();
		gear.tag = "uiControlGear";
		gear.touchEventTarget = Obj("GearHorn");
		Sound(gear.touchEventTarget);
		gear.touchEventTarget.AddComponent<PlayOnTap>();
		Host.Step();

		pad.SendMessage("OnGamePadConnected");
		Assert.True(GamePadMainController.gamePadAvailable);
		Assert.True(box.panel.activeSelf);
		Assert.Equal("Gamepad connected!", box.txtMessage.text);

		// the touch sliders no longer steer
		hud.sldRudder.value = 1f;
		Host.Step();
		play.fireTrigger = 1f;
		play.gear = 1f;
		Host.Run(0.1f);
		Assert.Equal(0f, ATCC.rudderControl);
		Assert.True(flash.activeSelf);
		Assert.True(gear.touchEventTarget.GetComponent<AudioSource>().isPlaying);

		// The flash is reset, so the next check shows whether firing continues once the trigger is
		// released.
		flash.SetActive(false);
		play.fireTrigger = 0f;
		Host.Run(0.1f);
		Assert.False(flash.activeSelf);

		pad.SendMessage("OnGamePadDisConnected");
		Assert.Equal("Gamepad disconnected!", box.txtMessage.text);
		Host.Step();
		// Once the gamepad is gone, the rudder slider left at 1 steers again.
		Assert.True(ATCC.rudderControl > 0f);
	}

	[Fact]
	public void FlightGaugesReadTheAttitudeHeightAndAirflow()
	{
		World();
		// Some gauges look up the camera tagged MainCamera.
		Obj("Main Camera").tag = "MainCamera";
		SimAircraft a = Aircraft(1000f, 500f, 100f);
		a.bankAngle = 30f;
		a.pitchAngle = 10f;
		// An x of -10° pitches the nose up 10°, and a y of 90° heads east, matching the pitchAngle
		// and the compass reading below.
		a.transform.eulerAngles = new Vector3(-10f, 90f, 0f);

		AHI_Improved ahi = Gauge<AHI_Improved>(a);
		ahi.aircraft = a;
		ahi.tPitchPivot = Obj("Pitch", ahi.gameObject).transform;
		ahi.tBankPivot = Obj("Bank", ahi.gameObject).transform;
		ahi.tYawPivot = Obj("Yaw", ahi.gameObject).transform;
		AHI_Improved_WW2 ww2 = Gauge<AHI_Improved_WW2>(a);
		ww2.aircraft = a;
		ww2.tPitchPivot = Obj("Pitch", ww2.gameObject).transform;
		ww2.tBankPivot = Obj("Bank", ww2.gameObject).transform;
		AHI_Improved_WW2_UV uv = Gauge<AHI_Improved_WW2_UV>(a);
		uv.aircraft = a;
		uv.renDisc = Tape(uv.gameObject);
		uv.tBankPivot = Obj("Bank", uv.gameObject).transform;
		AHI ball = Gauge<AHI>(a);
		ball.ball = Obj("Ball", ball.gameObject);
		ball.gyro = Obj("Gyro", ball.gameObject);
		ball.gyro2 = Obj("Gyro2", ball.gameObject);

		ALT2 alt2 = Gauge<ALT2>(a);
		alt2.aircraft = a;
		alt2.tNeedle = Needle(alt2).transform;
		// 36° per 1000 ft on the needle. The radar altimeter below uses 10° per 1000 ft.
		alt2.UnitPerDash = 1000f;
		alt2.altTable = Table(36f, 11);
		ALT_RDR rdr = Gauge<ALT_RDR>(a);
		rdr.aircraft = a;
		rdr.objIndicator = Needle(rdr);
		rdr.UnitPerDash = 1000f;
		rdr.altTable = Table(10f, 6);
		ALT_TAPE_UV altTape = Gauge<ALT_TAPE_UV>(a);
		altTape.aircraft = a;
		altTape.objTape = Tape(altTape.gameObject);

		SimAirfoil wing = Obj("Wing", a.gameObject).AddComponent<SimAirfoil>();
		wing.enabled = false;
		wing.drag = 20f;
		wing.alpha = 12f;
		AOA aoa = Gauge<AOA>(a);
		aoa.airfoil = wing;
		aoa.tNeedle = Needle(aoa).transform;
		Sound(aoa.gameObject);
		Compass compass = Gauge<Compass>(a);
		compass.tAircraft = a.transform;
		compass.tIndicator = Obj("Card", compass.gameObject).transform;
		Wake(a);
		Host.Run(3f);

		Assert.Equal(-10f, Angle(ahi.tPitchPivot, 0), 2);
		Assert.Equal(-30f, Angle(ahi.tBankPivot, 1), 2);
		Assert.Equal(-90f, Angle(ahi.tYawPivot, 1), 2);
		// The WW2 pitch pivot moves 0.01 per degree: 10° gives 0.1.
		Assert.Equal(0.1f, ww2.tPitchPivot.localPosition.y, 4);
		Assert.Equal(-30f, Angle(ww2.tBankPivot, 2), 2);
		// 10° of pitch scrolls the disc by -0.015, that is -0.0015 per degree.
		Assert.Equal(-0.015f, Offset(uv.renDisc).y, 4);
		Assert.Equal(10f, ball.pitch, 1);

		// 1000 m is 3281 ft: 36° a thousand feet; 500 m above ground is 1640 ft
		Assert.Equal(118.11f, Angle(alt2.tNeedle, 2), 1);
		Assert.Equal(16.40f, Angle(rdr.objIndicator), 1);
		// 3281 ft × -0.0004 gives about -1.312.
		Assert.Equal(-1.3123f, Offset(altTape.objTape).y, 3);

		// 12° of a 30° scale on 270°, with the stall tone above 5°
		Assert.Equal(108f, Angle(aoa.tNeedle, 2), 0);
		Assert.True(aoa.GetComponent<AudioSource>().isPlaying);
		// The card turns with the 90° heading.
		Assert.Equal(90f, Angle(compass.tIndicator, 1), 2);

		// thin drag (no real airflow) reads zero and stops the tone
		wing.drag = 5f;
		Host.Step();
		Assert.False(aoa.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void EngineAndFuelGaugesReadTheEngine()
	{
		World();
		SimAircraft a = Aircraft(1000f, 500f, 100f);
		SimTurbineEngine eng = Obj("Engine", a.gameObject).AddComponent<SimTurbineEngine>();
		eng.enabled = false;
		eng.engineRPM = 2500f;
		eng.pistonEngine_manifold_pressure = 25f;
		SimEngineExhaustTemp egt = eng.gameObject.AddComponent<SimEngineExhaustTemp>();
		egt.enabled = false;
		egt.exhaustTemp = 650f;
		SimFuelConsumption fuel = a.gameObject.AddComponent<SimFuelConsumption>();
		fuel.enabled = false;
		fuel.currentIntFuel = 1000f;
		fuel.flowRate_kg_per_hour = 450f;

		EngineRPM rpm = Gauge<EngineRPM>(a);
		rpm.engine = eng;
		rpm.objIndicator = Needle(rpm);
		rpm.UnitPerDash = 1000f;
		// 0°, 90°, 180° and 270° at each 1000 rpm, so 2500 rpm is 225°.
		rpm.speedTable = Table(90f, 4);
		ExhaustTemp temp = Gauge<ExhaustTemp>(a);
		temp.exhaustTemp = egt;
		temp.objIndicator = Needle(temp);
		temp.tempTable = Table(20f, 11);
		ManifoldPressure map = Gauge<ManifoldPressure>(a);
		map.engine = eng;
		map.objIndicator = Needle(map);
		map.speedTable = Table(60f, 5);
		FUEL needle = Gauge<FUEL>(a);
		needle.fuelCons = fuel;
		needle.tNeedle = Needle(needle).transform;
		needle.maxFuel_lbs = 4400f;
		FUEL_FLOW flow = Gauge<FUEL_FLOW>(a);
		flow.simFuelConsump = fuel;
		flow.objIndicator = Needle(flow);
		flow.dataTable = Table(10f, 11);
		FUEL_QUAN quan = Gauge<FUEL_QUAN>(a);
		quan.simFuelConsump = fuel;
		quan.objIndicator = Needle(quan);
		quan.UnitPerDash = 1000f;
		quan.dataTable = Table(10f, 12);
		Wake(a);
		Host.Run(30f);

		// DeltaAngle reports 225° as -135°, so 360 is added back.
		Assert.Equal(225f, Angle(rpm.objIndicator) + 360f, 1);
		// 130° is 6.5 steps of the 20° table; the manifold's 150° is 2.5 steps of 60°.
		Assert.Equal(130f, Angle(temp.objIndicator), 1);
		Assert.Equal(150f, Angle(map.objIndicator), 0);
		// 1000 × 2.2 lb of 4400 lb: half of 320°
		Assert.Equal(160f, Angle(needle.tNeedle, 2), 0);
		// 450 kg/h is 4.5 steps of the 10° flow table.
		Assert.Equal(45f, Angle(flow.objIndicator), 0);
		// 1000 L × 0.81 kg/L × fuel scale 5 × 2.2 lb/kg = 8910 lb
		Assert.Equal(89.1f, Angle(quan.objIndicator), 0);
	}

	[Fact]
	public void ClockCabinGMeterAndGpsReadTheirSources()
	{
		World();
		Obj("Main Camera").tag = "MainCamera";
		SimAircraft a = Aircraft(20000f, 19000f, 100f);
		a.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		Rigidbody rb = a.gameObject.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.velocity = new Vector3(100f, 0f, 0f);
		a.myRigid = rb;
		// 15.5 hours and 30 minutes give the hour and minute hands of 15:30.
		GlobalDayNight.timeOfDay = 15.5f;
		GlobalDayNight.timeOfDay_min = 30f;
		GameObject home = Obj("HOME");
		home.tag = "wpHome";
		home.transform.position = new Vector3(0f, 0f, 10000f);

		CLOCK clock = Gauge<CLOCK>(a);
		clock.tHourNeedle = Obj("Hour", clock.gameObject).transform;
		clock.tMinNeedle = Obj("Min", clock.gameObject).transform;
		Chronometer chrono = Gauge<Chronometer>(a);
		chrono.textLCD = chrono.gameObject.AddComponent<TextMesh>();
		CABIN_PRESS cabin = Gauge<CABIN_PRESS>(a);
		cabin.simAircraft = a;
		cabin.objIndicator = Needle(cabin);
		cabin.dataTable = Table(10f, 12);
		CABIN_PRESS_DIFF diff = Gauge<CABIN_PRESS_DIFF>(a);
		diff.cabinPressure = cabin;
		diff.objIndicator = Needle(diff);
		diff.UnitPerDash = 0.1f;
		diff.dataTable = Table(20f, 11);
		Gmeter g = Gauge<Gmeter>(a);
		g.tweight = Obj("Weight", g.gameObject).transform;
		g.tweight.localPosition = new Vector3(0f, -3f, 0f);
		g.tweight.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		g.tNeedle = Needle(g).transform;
		Gmeter_TAPE gTape = Gauge<Gmeter_TAPE>(a);
		gTape.gMeter = g;
		gTape.objTape = Tape(gTape.gameObject);
		GPSsimple gps = Gauge<GPSsimple>(a);
		gps.aircraft = a;
		gps.turnPoints = new Transform[1];
		gps.textTrack = Obj("Trk", gps.gameObject).AddComponent<TextMesh>();
		gps.textTP = Obj("TP", gps.gameObject).AddComponent<TextMesh>();
		gps.textDist = Obj("Dist", gps.gameObject).AddComponent<TextMesh>();
		gps.textBrg = Obj("Brg", gps.gameObject).AddComponent<TextMesh>();
		Wake(a);
		Host.Run(10.5f);

		// 15:30 on a 12-hour dial
		Assert.Equal(105f, Angle(clock.tHourNeedle, 2), 1);
		// 30 minutes is 180°; the absolute value accepts either sign of half a turn.
		Assert.Equal(180f, Mathf.Abs(Angle(clock.tMinNeedle, 2)), 1);
		// The chronometer counts the 10.5 s run as 10 whole seconds.
		Assert.Equal("00:10", chrono.textLCD.text);
		// the cabin holds 9000 while 55 % of the altitude is outside it
		Assert.Equal(90f, Angle(cabin.objIndicator), 1);
		// 110° is 5.5 steps of the 20° table, with 0.1 per step.
		Assert.Equal(110f, Angle(diff.objIndicator), 0);
		// 3 G of 5 G on 228.855°, shared with the blackout effect
		Assert.Equal(3f, GlobalGameSession.gLoad, 1);
		// 3 / 5 × 228.855 ≈ 137.3°; the tape scrolls 0.04 per G, giving 0.12.
		Assert.Equal(137.3f, Angle(g.tNeedle, 2), 0);
		Assert.Equal(0.12f, Offset(gTape.objTape).y, 2);
		// flying east, home 5.4 nm to the north: on the left
		Assert.Equal("090", gps.textTrack.text);
		Assert.Equal("HOME", gps.textTP.text);
		// 10000 m north is 5.4 nm. Bearing relative to the 090 track: 0 − 90 wraps to 270, on the
		// left.
		Assert.Equal(" 5.4", gps.textDist.text);
		Assert.Equal("270", gps.textBrg.text);

		// Ejection clears the shared G load to zero.
		g.gameObject.SendMessage("PilotEjected");
		Host.Step();
		Assert.Equal(0f, GlobalGameSession.gLoad);
	}

	[Fact]
	public void HudShowsSpeedAltitudeAndTheStallWarning()
	{
		World();
		ATCC hud = Hud(Mode.AIRCRAFT);
		GameObject stallText = Obj("TextStall");
		Obj("StallController").AddComponent<TextStallController>().GO_textStall = stallText;
		SimAircraft a = Aircraft(1000f, 500f, 100f);
		ASI asi = Gauge<ASI>(a);
		asi.aircraft = a;
		asi.objIndicator = Needle(asi);
		asi.speedTable = Table(30f, 15);
		ASI_TAPE_UV tape = Gauge<ASI_TAPE_UV>(a);
		tape.aircraft = a;
		tape.objTape = Tape(tape.gameObject);
		ALT alt = Gauge<ALT>(a);
		alt.aircraft = a;
		alt.indicator00 = Obj("Hundreds", alt.gameObject).transform;
		alt.indicator000 = Obj("Thousands", alt.gameObject).transform;
		Wake(a);
		Host.Step();

		// 100 m/s: the text, its unit, the needle and the tape all tell the same speed
		float perMs = hud.textSPEEDUnit.text == "mph" ? 2.23694f : hud.textSPEEDUnit.text == "km/h" ? 3.6f : 1.94384f;
		Assert.Equal(Mathf.RoundToInt(100f * perMs).ToString(), hud.textSPEED.text);
		// 100 m/s is about 194.4 kt. At 0.3° per knot that is about 58.3°, and the tape scrolls
		// -0.0004 per knot.
		Assert.Equal(100f * 1.94384f * 0.3f, Angle(asi.objIndicator), 1);
		Assert.Equal(100f * 1.94384f * -0.0004f, Offset(tape.objTape).y, 4);
		Assert.Equal(Color.green, hud.textSPEED.color);
		Assert.Equal("3281", hud.textALT.text);
		// 281 ft × -0.36° gives -101.1 on the hundreds drum; 3281 ft × -0.036° gives -118.1 on the
		// thousands drum.
		Assert.Equal(-101.1f, Angle(alt.indicator00, 2), 1);
		Assert.Equal(-118.1f, Angle(alt.indicator000, 2), 1);
		Assert.False(stallText.activeSelf);

		// 40 is below the 45 stall speed. Two steps let the warning catch up.
		a.fwdAirspeed = 40f;
		Host.Step();
		Host.Step();
		Assert.Equal(Color.red, hud.textSPEED.color);
		Assert.True(stallText.activeSelf);
		// slow on the ground is no stall
		a.altitudeAGL = 2f;
		Host.Step();
		Host.Step();
		Assert.False(stallText.activeSelf);
	}

	[Fact]
	public void RealisticModeHidesTheHudReadouts()
	{
		World();
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
		ATCC hud = Hud(Mode.AIRCRAFT);
		GameObject stallText = Obj("TextStall");
		Obj("StallController").AddComponent<TextStallController>().GO_textStall = stallText;
		// 30 is below the 45 stall speed at 500 m above the ground, so a stall warning would be
		// due in Easy mode.
		SimAircraft a = Aircraft(1000f, 500f, 30f);
		ASI asi = Gauge<ASI>(a);
		asi.aircraft = a;
		asi.objIndicator = Needle(asi);
		asi.speedTable = Table(30f, 15);
		asi.gameObject.SetActive(true);
		Host.Run(0.1f);
		Assert.False(hud.infoPanelSPEED.activeSelf || hud.infoPanelALT.activeSelf);
		Assert.Equal("", hud.textSPEED.text);
		// slow and high, yet no stall warning
		Assert.False(TextStallController.show || stallText.activeSelf);
	}

	[Fact]
	public void HudBarsSidesStatusAndNavigationTexts()
	{
		World();
		ATCC hud = Hud(Mode.AIRCRAFT);
		GameObject root = Obj("HUD");
		root.SetActive(false);
		SimPlaneAutoPilot ap = Obj("AutoPilot").AddComponent<SimPlaneAutoPilot>();
		ap.enabled = false;
		ap.activate_auto_pilot = true;
		// The bars move 0.03 per degree: 10° of pitch gives 0.3 up, and 20° of roll gives 0.6 to
		// the left.
		ap.outPitch = 10f;
		ap.outRoll = 20f;
		SimHUDPitchBank_bar_controller bars = root.AddComponent<SimHUDPitchBank_bar_controller>();
		bars.planeAutoPilot = ap;
		bars.tPitchBar = Obj("PitchBar", root).AddComponent<MeshRenderer>().transform;
		bars.tBankBar = Obj("BankBar", root).AddComponent<MeshRenderer>().transform;
		Global.playerSide = 2;
		GameObject usOnly = Obj("USA_Markers", root);
		// Markers for side 1 are switched off while the player is on side 2.
		usOnly.AddComponent<GameSideInitial>().mySide = 1;
		HUDSideSwitcher sw = root.AddComponent<HUDSideSwitcher>();
		sw.friendlyHiLight = Obj("Friendly", root).AddComponent<HUDHightLightScript>();
		sw.enemyHiLight = Obj("Enemy", root).AddComponent<HUDHightLightScript>();
		sw.friendlyHiLight.enabled = sw.enemyHiLight.enabled = false;
		sw.USAlayer = 1 << 9;
		// For side 2, the friendly highlight takes layer 10 and the enemy highlight layer 9.
		sw.NVAlayer = 1 << 10;
		TouchProgressBar bar = Obj("Progress", root).AddComponent<TouchProgressBar>();
		Text warn = Obj("Warning", root).AddComponent<Text>();
		root.AddComponent<TextBlinking>().text = warn;
		Obj("FlightEnvironment").AddComponent<NaviText>();
		TextOnEnable brief = Obj("Brief", root).AddComponent<TextOnEnable>();
		brief.texts = new[] { "Take off", "Climb to 1000 ft" };
		root.SetActive(true);
		Host.Step();

		Assert.Equal(0.3f, bars.tPitchBar.localPosition.y, 4);
		Assert.Equal(-0.6f, bars.tBankBar.localPosition.x, 4);
		Assert.Equal(4.59f, bar.transform.localPosition.x, 3);
		brief.SendMessage("Trigger");
		// Triggering the brief makes the navigation text busy until its texts are done.
		Assert.True(NaviText.isBusy);
		hud.statsTextManager.AddText("Gear Up");
		Assert.StartsWith("Gear Up\n", hud.statsTextManager.textStatText.text);
		Assert.True(hud.statsTextManager.textStatText.enabled);

		Host.Run(0.3f);
		// By 0.3 s the blinking warning has turned red.
		Assert.Equal(Color.red, warn.color);
		Host.Run(5.5f);
		// the other side's markers went away, the highlights follow this side
		Assert.False(usOnly.activeSelf);
		Assert.Equal(1 << 10, sw.friendlyHiLight.layerMask.value);
		Assert.Equal(1 << 9, sw.enemyHiLight.layerMask.value);
		// After 5.5 s the status text has hidden again and the navigation text is free.
		Assert.False(hud.statsTextManager.textStatText.enabled);
		Assert.False(NaviText.isBusy);

		ap.activate_auto_pilot = false;
		Host.Step();
		// With the autopilot off, the pitch and bank bars are hidden.
		Assert.False(bars.tPitchBar.GetComponent<Renderer>().enabled);
	}
}
