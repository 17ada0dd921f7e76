/*
 * Turns touch widgets and device tilt into flight and vehicle control values and drives the
 * on-screen control panels. Each frame, Update reads the throttle and rudder sliders and the
 * accelerometer, then writes the results to static fields. Those statics are shared by every
 * instance and can be read without a reference. The Init*Mode methods pick which panels and
 * buttons show for aircraft, gunner or vehicle use and for the difficulty setting. The Tap*
 * handlers forward button presses as messages to the assigned GameObjects. Calibration stores the
 * current tilt as the neutral point for the elevator.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AdvancedTouchControlController : MonoBehaviour
{

    /// <summary>
    /// Copied each frame from the vehicle joystick's output.
    /// </summary>
    public static Vector2 vehicle_joyStick;

    public static float aileronTrimControl;

    public static float elevatorControl;

    public static float elevatorTrimControl;

    public static float rudderControl;

    public static float rudderTrimControl;

    public static float throttleControl;

    public static float aileronCalibrate;

    public static float elevatorCalibrate;

    public static float rudderCalibrate;

    /// <summary>
    /// Set by calibration. When true, the elevator reads the z axis; otherwise it reads the y axis.
    /// </summary>
    public static bool useAccleroZ;

    public static float aileronControl = 0;

    public Slider sldThrottle;

    public Slider sldRudder;

    public CameraManager cameraManager;

    public JoystickController vehicle_joystickController;

    public Text textHealthPercent;

    public Text textFuelPercent;

    public Text textTHRPercent;

    public Text textSPEED;

    public Text textSPEEDUnit;

    public Text textALT;

    public Text textALTUnit;

    public Text textWEAPON;

    public GameObject infoPanelFuel;

    public GameObject infoPanelSPEED;

    public GameObject infoPanelALT;

    public GameObject infoPanelTHR;

    public GameObject infoPanelHealth;

    public GameObject panel_Airplane;

    public GameObject panel_Vehicle;

    [HideInInspector]
    public GameObject teleScopeController;

    public Button btnViewScope;

    [HideInInspector]
    public GameObject goHook;

    public Button buttonHook;

    [HideInInspector]
    public GameObject goLandingGear;

    public Button buttonGear;

    [HideInInspector]
    public GameObject goAutoPilot;

    public Button buttonAuto;

    [HideInInspector]
    public GameObject goFlaps;

    public Text textFLAPS;

    [HideInInspector]
    public GameObject goWeapon;

    public Button buttonJettison;

    public Button buttonWeapon;

    public Button buttonView;

    public Button buttonCalibrate;

    public Slider sldEjectL;

    public Slider sldEjectR;

    [HideInInspector]
    public GameObject goEject;

    public StatTextManager statsTextManager;

    /// <summary>
    /// A multiplier on the accelerometer input for both aileron and elevator.
    /// </summary>
    private float controlSense = 0.7f;

    private void Start()
    {
        // Both branches set 0.4, so the flight model does not change this value here.
        if (GlobalInput.easyFlightModel)
        {
            this.controlSense = 0.4f;
        }
        else
        {
            this.controlSense = 0.4f;
        }
        // Landscape auto-rotation is turned off while this controller exists, so that tilt stays
        // in one frame of reference. OnDestroy turns it back on.
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToLandscapeLeft = false;
        // Calling LateUpdate here fills in the throttle text before the first frame is drawn.
        this.LateUpdate();
    }

    private void OnDestroy()
    {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
    }

    private void Update()
    {
        // While a gamepad is available, none of the static control values are written here, so
        // they keep their last values.
        if (global::GamePadMainController.gamePadAvailable)
        {
            return;
        }
        throttleControl = this.sldThrottle.value;
        // The rudder eases toward the slider target by a fraction of fixedDeltaTime*10 per frame.
        // For example, with fixedDeltaTime at 0.02 it closes 20% of the remaining gap each frame.
        rudderControl = Mathf.Lerp(rudderControl, this.sldRudder.value * GlobalInput.inputRudSense, Time.fixedDeltaTime * 10f);
        // The tilt minus the stored offset is scaled and clamped to [-1, 1]. For example, tilt
        // 0.3, offset 0 and sensitivities 2, 0.4 and 1 give 0.3*2*0.4*1 = 0.24.
        aileronControl = Mathf.Max(Mathf.Min((Input.acceleration.x - aileronCalibrate) * GlobalInput.accelInputSense * this.controlSense * GlobalInput.inputAilSense, 1f), -1f);
        if (useAccleroZ)
        {
            // On the z axis the sign is flipped by -1, so tilting the same way gives the same
            // elevator direction as on the y path.
            elevatorControl = Mathf.Max(Mathf.Min((Input.acceleration.z - elevatorCalibrate) * GlobalInput.accelInputSense * this.controlSense * GlobalInput.inputEleSense * -1f, 1f), -1f);
        }
        else
        {
            elevatorControl = Mathf.Max(Mathf.Min((Input.acceleration.y - elevatorCalibrate) * GlobalInput.accelInputSense * this.controlSense * GlobalInput.inputEleSense, 1f), -1f);
        }
        AdvancedTouchControlController.vehicle_joyStick = this.vehicle_joystickController.output;
    }

    private void LateUpdate()
    {
        // Throttle 0.456 becomes RoundToInt(45.6) = 46, which shows as "46%".
        this.textTHRPercent.text = Mathf.RoundToInt(throttleControl * 100f).ToString() + "%";
    }

    public void InitAircraftControlMode()
    {
        this.btnViewScope.gameObject.SetActive(false);
        this.panel_Vehicle.gameObject.SetActive(false);
        this.panel_Airplane.gameObject.SetActive(true);
        this.buttonView.gameObject.SetActive(true);
        this.EnableTapJettison(false);
        this.EnableTapFlaps(false);
        this.EnableTapLandingGear(false);
        this.EnableTapHook(false);
        this.EnableEject(true);
        this.sldRudder.gameObject.SetActive(true);
        this.sldThrottle.gameObject.SetActive(true);
        this.AccelerometerCalibrate();
        // Realistic hides all five info panels, and Hard shows all of them. Any other difficulty
        // shows everything except fuel.
        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
        {
            this.infoPanelALT.SetActive(false);
            this.infoPanelSPEED.SetActive(false);
            this.infoPanelFuel.SetActive(false);
            this.infoPanelTHR.SetActive(false);
            this.infoPanelHealth.SetActive(false);
        }
        else if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Hard)
        {
            this.infoPanelALT.SetActive(true);
            this.infoPanelSPEED.SetActive(true);
            this.infoPanelFuel.SetActive(true);
            this.infoPanelTHR.SetActive(true);
            this.infoPanelHealth.SetActive(true);
        }
        else
        {
            this.infoPanelALT.SetActive(true);
            this.infoPanelSPEED.SetActive(true);
            this.infoPanelFuel.SetActive(false);
            this.infoPanelTHR.SetActive(true);
            this.infoPanelHealth.SetActive(true);
        }
    }

    public void InitGunnerControlMode()
    {
        this.buttonView.gameObject.SetActive(false);
        this.btnViewScope.gameObject.SetActive(false);
        this.panel_Vehicle.gameObject.SetActive(false);
        this.panel_Airplane.gameObject.SetActive(true);
        this.EnableTapJettison(false);
        this.EnableTapFlaps(false);
        this.EnableTapLandingGear(false);
        this.EnableTapHook(false);
        this.EnableTapAuto(false);
        this.EnableEject(false);
        // The gunner gets no rudder or throttle sliders and no eject sliders. Only the health
        // panel can be visible, and Realistic hides it too.
        this.sldRudder.gameObject.SetActive(false);
        this.sldThrottle.gameObject.SetActive(false);
        this.AccelerometerCalibrate();
        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
        {
            this.infoPanelALT.SetActive(false);
            this.infoPanelSPEED.SetActive(false);
            this.infoPanelFuel.SetActive(false);
            this.infoPanelTHR.SetActive(false);
            this.infoPanelHealth.SetActive(false);
        }
        else
        {
            this.infoPanelALT.SetActive(false);
            this.infoPanelSPEED.SetActive(false);
            this.infoPanelFuel.SetActive(false);
            this.infoPanelTHR.SetActive(false);
            this.infoPanelHealth.SetActive(true);
        }
    }

    public void InitVehicleMode()
    {
        // Calibrating first makes the current device tilt the neutral point for this mode.
        this.AccelerometerCalibrate();
        this.buttonView.gameObject.SetActive(false);
        this.btnViewScope.gameObject.SetActive(false);
        this.panel_Vehicle.gameObject.SetActive(true);
        this.panel_Airplane.gameObject.SetActive(false);
        // Vehicles never show the altitude or fuel panels, but always show speed.
        this.infoPanelALT.SetActive(false);
        this.infoPanelSPEED.SetActive(true);
        this.infoPanelFuel.SetActive(false);
        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
        {
            this.infoPanelHealth.SetActive(false);
        }
        else
        {
            this.infoPanelHealth.SetActive(true);
        }
    }

    public void TapViewScope()
    {
        if (this.teleScopeController)
        {
            this.teleScopeController.BroadcastMessage("tapViewScope", SendMessageOptions.DontRequireReceiver);
        }
        // The aircraft type is checked with a case-insensitive substring match. Types containing
        // "tank" or "naval" are recalibrated without the "Control Calibrated!" message.
        if (global::Global.PlayerAircraftType.ToLower().Contains("tank") || global::Global.PlayerAircraftType.ToLower().Contains("naval"))
        {
            AdvancedTouchControlController._AccelerometerCalibrate();
        }
    }

    public void TapHook()
    {
        if (this.goHook)
        {
            // Broadcasts reach this object and its children. DontRequireReceiver avoids an error
            // when nothing handles TouchTap.
            this.goHook.BroadcastMessage("TouchTap", "tapHook", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void EnableTapHook(bool _active)
    {
        this.buttonHook.gameObject.SetActive(_active);
    }

    public void TapLandingGear()
    {
        if (this.goLandingGear)
        {
            this.goLandingGear.BroadcastMessage("TouchTap", "tapGear", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void EnableTapLandingGear(bool _active)
    {
        this.buttonGear.gameObject.SetActive(_active);
    }

    public void TapAutoPilot()
    {
        if (this.goAutoPilot)
        {
            this.goAutoPilot.BroadcastMessage("TouchTap", "tapAuto", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void EnableTapAuto(bool _active)
    {
        this.buttonAuto.gameObject.SetActive(_active);
    }

    public void TapFlapUp()
    {
        if (this.goFlaps)
        {
            this.goFlaps.BroadcastMessage("FlapsUp", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void TapFlapDn()
    {
        if (this.goFlaps)
        {
            this.goFlaps.BroadcastMessage("FlapsDn", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void EnableTapFlaps(bool _active)
    {
        // The flaps control is shown or hidden through its label's GameObject.
        this.textFLAPS.gameObject.SetActive(_active);
    }

    public void TapJettison()
    {
        if (this.goWeapon)
        {
            this.goWeapon.BroadcastMessage("TouchTap", "tapJettison", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void EnableTapJettison(bool _active)
    {
        this.buttonJettison.gameObject.SetActive(_active);
    }

    public void TapWeapon()
    {
        if (this.goWeapon)
        {
            this.goWeapon.BroadcastMessage("TouchTap", "tapWeapon", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void EnableTapWeapon(bool _active)
    {
        this.buttonWeapon.gameObject.SetActive(_active);
    }

    public void TapFire()
    {
        if (this.goWeapon)
        {
            // TouchHold is sent on press and paired with TouchRelease in TapFireRelease, so a
            // receiver can fire for as long as the button is held.
            this.goWeapon.BroadcastMessage("TouchHold", "tapFire", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void TapFireRelease()
    {
        if (this.goWeapon)
        {
            this.goWeapon.BroadcastMessage("TouchRelease", "tapFire", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void TapFireCannon()
    {
        if (this.goWeapon)
        {
            this.goWeapon.BroadcastMessage("TouchHold", "tapFireCannon", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void TapFireCannonRelease()
    {
        if (this.goWeapon)
        {
            this.goWeapon.BroadcastMessage("TouchRelease", "tapFireCannon", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void TapView()
    {
        this.cameraManager.BroadcastMessage("TouchTap", "tapView", SendMessageOptions.DontRequireReceiver);
    }

    public void TapCalibrate()
    {
        this.AccelerometerCalibrate();
    }

    public void EnableEject(bool _active)
    {
        this.sldEjectL.gameObject.SetActive(_active);
        this.sldEjectR.gameObject.SetActive(_active);
    }

    public void OnValueChange_Eject()
    {
        // Both eject sliders must be moved below 1 before the eject message is sent. For example,
        // L at 0.5 with R still at 1 does nothing.
        if (this.sldEjectL.value < 1f && this.sldEjectR.value < 1f && this.goEject)
        {
            this.goEject.BroadcastMessage("EjectNow", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void AccelerometerCalibrate()
    {
        this.statsTextManager.AddText("Control Calibrated!");
        AdvancedTouchControlController._AccelerometerCalibrate();
    }

    public static void _AccelerometerCalibrate()
    {
        // A y reading of -0.8 or lower means gravity lies mostly along y, so y has too little
        // range for pitch. In that case, z is used as the elevator axis and its current value
        // becomes the zero point.
        if (Input.acceleration.y <= -0.8f)
        {
            AdvancedTouchControlController.useAccleroZ = true;
            AdvancedTouchControlController.elevatorCalibrate = Input.acceleration.z;
            return;
        }
        AdvancedTouchControlController.useAccleroZ = false;
        AdvancedTouchControlController.elevatorCalibrate = Input.acceleration.y;
    }
}
