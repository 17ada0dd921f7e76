/*
 * For a player aircraft, brakes the wheel while throttle input is below 0.15. It applies full
 * torque at or below maxAirspeed or when the wheel is grounded, and none otherwise. Any higher
 * throttle releases the brake, and after SetAIAircraft the checks are skipped.
 */
using UnityEngine;

public class WheelBrake : MonoBehaviour {

	public SimAircraft aircraft;
	public SimAircraftControl aircraftControl;
	public WheelCollider wc;

	public float minBrakeTorque;
	public float maxBrakeTorque = 250f;
	float throttle_min_activated = 0.15f;
	public float brakeSense = 1f;
	public float maxAirspeed = 25;

	TouchReceiver touchBrakeButton;
	public float targetBrakeTorque;
	public bool isAI;

	void Start () {
		wc.ConfigureVehicleSubsteps(100f, 100, 10);
		// Half of the maximum, so 125 for the default 250; Update does not read this value.
		minBrakeTorque = maxBrakeTorque * 0.5f;
	}

	void SetAIAircraft(){
		isAI = true;
	}

	void Update () {
		if( !isAI ){
			if( aircraftControl.inputThrottle < throttle_min_activated ){ // throttle none input for brake control
				// For example, airborne at 40 airspeed the torque is 0, while on the ground at the
				// same speed it is 250.
				if( aircraft.fwdAirspeed <= maxAirspeed || wc.isGrounded ) {
					targetBrakeTorque = maxBrakeTorque;
				}else{
					targetBrakeTorque = 0;
				}
				wc.brakeTorque = targetBrakeTorque;
				wc.motorTorque = -0.000001f; // a trick to hide "brake graphics"
			}else{
				wc.brakeTorque = 0;
			}
		}
	}
}
