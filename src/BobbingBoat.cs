/*
 * Moves the object up and down and tilts it each frame from game time, so it bobs in place.
 */
using UnityEngine;

public class BobbingBoat : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;
		// Cosine in -1..1 gives a height from -0.21 to -0.09; x and z stay put.
		pos.y = (Mathf.Cos(Time.time) * .06f) - .15f;
		transform.position = pos;

		Vector3 rot = transform.eulerAngles;
		rot.x = Mathf.Sin(Time.time) * 5f;
		// The slower rate on z keeps the two tilts out of step.
		rot.z = Mathf.Sin(Time.time * .8f) * 5f;
		transform.eulerAngles = rot;

	}
}
