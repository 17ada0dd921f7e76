/*
 * Turns touch receivers and the device accelerometer into normalized flight inputs. These are kept
 * in static fields that other scripts can read. Update skips all of this when a gamepad is
 * available. LateUpdate shows the throttle as a percentage.
 */
using UnityEngine;

public class InputModuleController : MonoBehaviour {
	
	public TouchReceiver touchRudder;
	public TouchReceiver touchThrottle;
	
	public TextMesh textDisplayThrottle;
	
	// input module control values.
	public static float aileronControl = 0;
	public static float aileronTrimControl = 0;
	
	public static float elevatorControl = 0;
	public static float elevatorTrimControl = 0;
	
	public static float rudderControl = 0;
	public static float rudderTrimControl = 0;
	
	public static float throttleControl = 0;
	
	public static float aileronCalibrate = 0;
	public static float elevatorCalibrate = 0;
	public static float rudderCalibrate = 0;
	
	public static bool fireGun = false;
	public static bool fireWeapon = false;
	public static bool changeWeapon = false;
	
	public static float cameraZoom = 0;
	
	public static bool eject = false;
	public static bool jettision = false;
	
	public static bool menu = false;

	// control option
	public static bool toggleGear = false;
	public static bool toggleFlaps = false;
	public static bool toggleView = false;
	public static bool toggleAuto = false;
	
	public static bool toggleHook = false;
	
	public static bool useAccleroZ = false;
	private float controlSense = 0.7f;
	
	// Use this for initialization
	void Start () {
		
		// Each of these tags must exist in the scene, or Start fails.
		touchRudder = GameObject.FindGameObjectWithTag("uiControlRudder").GetComponent<TouchReceiver>();
		touchThrottle = GameObject.FindGameObjectWithTag("uiControlThrottle").GetComponent<TouchReceiver>();
		textDisplayThrottle = GameObject.FindGameObjectWithTag("uiDisplayThrottle").GetComponent<TextMesh>();
		
		// Both branches set the same sensitivity.
		if (GlobalInput.easyFlightModel) {
			controlSense = 0.4f;	
		} else {
			controlSense = 0.4f;
		}
		
		// Landscape autorotation is blocked while this component exists, so device tilt controls
		// the aircraft instead of rotating the screen. OnDestroy re-enables it.
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToLandscapeLeft = false;
	}
	
	void OnDestroy () {
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (GamePadMainController.gamePadAvailable) {
			return;
		}
		
		// Only the upward part of the throttle touch counts. Values are clamped to [0, 1].
		throttleControl = Mathf.Min(Mathf.Max (touchThrottle.output.y,0),1); // take up down
	
		// Eases toward the negated horizontal rudder touch times its sensitivity; with fixedDeltaTime
		// 0.02 each frame moves 20% of the way.
		rudderControl = Mathf.Lerp (rudderControl, -touchRudder.output.x * GlobalInput.inputRudSense, Time.fixedDeltaTime*10); // take left right
		
		// Tilt is measured from the calibrated zero, scaled by the global and local sensitivities,
		// and clamped to [-1, 1]. For example, acceleration 0.5, calibration 0.1, accel sense 1,
		// controlSense 0.4 and aileron sense 2 give 0.32.
		aileronControl = Mathf.Max(Mathf.Min((Input.acceleration.x-aileronCalibrate)*GlobalInput.accelInputSense * controlSense * GlobalInput.inputAilSense, 1), -1);
		
		// The z-axis mode inverts the sign, so tilting the same way keeps the same elevator
		// direction.
		if (useAccleroZ) {
			elevatorControl = Mathf.Max(Mathf.Min((Input.acceleration.z-elevatorCalibrate)*GlobalInput.accelInputSense * controlSense*-1 * GlobalInput.inputEleSense, 1), -1);	
		} else {
			elevatorControl = Mathf.Max(Mathf.Min((Input.acceleration.y-elevatorCalibrate)*GlobalInput.accelInputSense * controlSense * GlobalInput.inputEleSense, 1), -1);
		}
	}
	
	void LateUpdate () {
		// For example, a throttle of 0.756 is shown as "THR  76%".
		textDisplayThrottle.text = "THR  " + Mathf.RoundToInt(throttleControl*100) + "%";
	}
}
