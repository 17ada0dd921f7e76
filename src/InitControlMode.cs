/*
 * Applies the chosen control mode to the scene's touch control manager during Awake.
 */
using UnityEngine;

public class InitControlMode : MonoBehaviour {

	public BasicTouchControlManager.ControlMode controlMode = BasicTouchControlManager.ControlMode.VEHICLE;
	
	// Use this for initialization
	void Awake () {
		FindObjectOfType<BasicTouchControlManager>().SetControlMode (controlMode);
	}

}
