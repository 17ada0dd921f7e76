/*
 * Pushes the carrier backward along its forward axis with a constant force of 500000 every physics
 * step.
 */
using UnityEngine;

public class SimCarrierMovement : MonoBehaviour {

	Transform t;
	
	void Start () {
		t = transform;
	}
	
	void FixedUpdate () {
		t.GetComponent<Rigidbody>().AddForce( -t.forward * 500000);
	}
}
