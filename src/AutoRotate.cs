/*
 * Turns the object 0.5 degrees about its up axis on each physics step, so its speed follows the
 * fixed timestep rather than the frame rate.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {
	float rotateSpeed = 0.5f;
	void FixedUpdate () {
		
		transform.Rotate(Vector3.up , rotateSpeed);
	}
	
}
