/*
 * Holds a helicopter at a captured altitude, pitch and heading by overwriting the pilot's
 * throttle, elevator, rudder and aileron inputs each frame while active. StartAutoPilot captures
 * the setpoints from the current flight state, and StopAutoPilot releases control. Both are
 * reached by a broadcast from the parent when the touch button sends tapAuto. While inactive,
 * Update only refreshes the readouts and returns input to the pilot.
 */
using UnityEngine;

public class SimHeliAutoPilot : MonoBehaviour {

	public bool activate = false;

	public SimAircraft simAircraft;
	public SimAircraftControl simAircraftControl;
	
	
	public float aircraftASL;
	public float aircraftAirSpeed;
	public float aircraftHeading;
	
	/// <summary>
	/// Compared against simAircraft.altitude, the same value copied into aircraftASL.
	/// </summary>
	public float setAGL;
	public float setPitchAngle;
	public float setHeading;
	
	
	
	public float outPitch;
	public float outRoll;
	public float outThrottle;
	public float outYaw;
	
	
	
	public float gainThrottle = 1.0f;
	public float gainPitch = 0.01f;
	public float gainRoll = 0.01f;
	public float gainYaw = 0.01f;
	
	public  float  limitCyclicControl  =  1.0f;
	public float limitThrottleMax = 1.0f;
	public float limitThrottleMin = 0f;
	public float limitYaw = 0.25f;
	public float limitPitchAngle = 30.0f;
	
	public float APhoverAirspeed = 20.0f;
	
	// Target
	public Vector3 posTarget;
	
	private Transform t;	// Aircraft Trasform ref
	private Transform tHeadingRef; // Heading ref
	
	// For UI
	private TouchReceiver btnAuto;

	private GameObject flightENV;
	
	void Start () {
		
		tHeadingRef = new GameObject("tHeadingRef").transform;
		tHeadingRef.parent = transform;
		tHeadingRef.localPosition = Vector3.zero;
		
		t = transform;
		
		// Only the player's helicopter binds the on-screen Auto button; Start assumes a parent
		// exists.
		if (t.parent.tag == "Player"){
			btnAuto = GameObject.FindGameObjectWithTag("uiControlAuto").GetComponent<TouchReceiver>();
			btnAuto.touchEventTarget = gameObject;
		}
		
		flightENV = GameObject.FindGameObjectWithTag("FlightEnvironment");
	}
	
	
	void Update () {
		
		// Aircraft Info
		aircraftASL = simAircraft.altitude;
		aircraftAirSpeed = simAircraft.fwdAirspeed;
		aircraftHeading = t.eulerAngles.y;
		
		if (!activate){
			// Use aircraft Input
			simAircraftControl.enablePilotInput = true;
			return;
		}
		else {
			// Ignore User input
			simAircraftControl.enablePilotInput = false;
		}
		
		// Estimated speed vertical speed
		outThrottle = Mathf.Min(Mathf.Max((setAGL - aircraftASL - simAircraft.verticalSpeed) * gainThrottle, limitThrottleMin), limitThrottleMax);
		
		simAircraftControl.inputThrottle = outThrottle;
		
		// Pitch max
		outPitch = (simAircraft.pitchAngle - setPitchAngle)* 0.03f;
		
		simAircraftControl.inputEle = outPitch;

		// Estimate yaw error
		
		if (posTarget.magnitude != 0)
			tHeadingRef.LookAt(posTarget);
		else
			tHeadingRef.eulerAngles = new Vector3(0, setHeading, 0);
		
		
		// Takes the heading error minus the yaw rate, times gainYaw, clamped to ±0.25.
		outYaw = Mathf.Min(Mathf.Max((Utils.ContAngle(tHeadingRef.forward, t.forward, t.up) - simAircraft.vFuseAngular.y )* gainYaw, -limitYaw), limitYaw);
		
		simAircraftControl.inputRud = -outYaw;
		
		// Estimate speed roll
		outRoll = Mathf.Min(Mathf.Max((simAircraft.bankAngle - simAircraft.vFuseGndSpeedLocal.x) * gainRoll, -limitCyclicControl), limitCyclicControl);
		
		simAircraftControl.inputAil = outRoll;
	}
	
	
	
	private void StartAutoPilot(){
		setHeading = simAircraft.transform.eulerAngles.y;
		setAGL = simAircraft.altitude;
		
		// Clamped between −limitPitchAngle and 0, so a positive pitch is captured as 0 and −40 as
		// −30.
		setPitchAngle = Mathf.Max(Mathf.Min(simAircraft.pitchAngle, 0f), -limitPitchAngle);
		
		// At or below 20 airspeed, the pitch target is forced to 0.
		if (simAircraft.fwdAirspeed <= APhoverAirspeed){
			// In hover mode
			setPitchAngle = 0f;
		}
		
		activate = true;
	}
	
	private void StopAutoPilot(){
		activate = false;
	}
	
	void TouchTap(string source){
		if(source=="tapAuto"){
			if(activate){
				// Broadcasting on the parent reaches this component and any sibling with the same
				// handler.
				t.parent.BroadcastMessage("StopAutoPilot");
				flightENV.BroadcastMessage("showText", "Auto Pilot OFF");
			}
			else {
				t.parent.BroadcastMessage("StartAutoPilot");
				flightENV.BroadcastMessage("showText", "Auto Pilot ON");
			}
		}
	}
}
