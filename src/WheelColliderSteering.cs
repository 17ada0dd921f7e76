/*
 * Each frame sets the wheel's steer angle to rudder input times steerFactor times the mixer's
 * steering amount; input 1, factor -7 and amount 1 give -7 degrees.
 */
using UnityEngine;

public class WheelColliderSteering : MonoBehaviour {
	
	public WheelCollider wheelCollider;
	public AnimationMixer animationMixer;
	public float steeringAngle = 0f;
	public float steerFactor = -7f;
	
	void Start () {
		gameObject.layer = 25; //Carrier "Default" Layer
	}
	
	void Update () {
		steeringAngle = animationMixer.inputRud * steerFactor * animationMixer.ouSteering;
		wheelCollider.steerAngle = steeringAngle;
	}
}
