/*
 * Shakes the camera in 30 steps per second by alternating its local position and rotation between
 * plus and minus magnitude on the chosen axes. The Shake methods set the magnitude and a step
 * counter. Each step uses one count and divides the magnitude by 1.1, and at zero the position
 * returns to the origin.
 */
using UnityEngine;

public class cameraShaking : MonoBehaviour {

	public Camera secondCamera;
	public float maxMagnitude = 1;
	public float magnitude = 0;
	public float counter = 0;
	private float vibFreq = 30f;
	public bool vib = false;
	public bool shakeX = true;
	public bool shakeY = false;
	Transform t;

	void Start() {
		// Runs every 1/30 of a second, so counter values are steps, not seconds.
		InvokeRepeating("SlowUpdate", 1f / vibFreq, 1f / vibFreq);
		t = transform;
	}

	void SlowUpdate() {
		if (counter > 0) {
			float x = 0f;
			float y = 0f;

			if (vib) {
				if (shakeX) {
					x = magnitude;
				}
				if (shakeY) {
					y = magnitude;
				}
				vib = false;
			} else {
				if (shakeX) {
					x = -magnitude;
				}
				if (shakeY) {
					y = -magnitude;
				}
				vib = true;
			}

			t.localPosition = new Vector3 (x, y, 0);
			t.localEulerAngles = new Vector3 (x, y, 0);
			counter--;
			// A magnitude of 1 falls to about 0.91 after one step and about 0.39 after ten.
			magnitude = magnitude / 1.10f;
		} else {
			// Only the position is reset; the rotation keeps the last step's angles.
			t.localPosition = Vector3.zero;
		}
	}

	public void ShakeCameraInOneSecond( float mag ) {
		magnitude = mag;
		// 30 steps, which lasts one second at this rate.
		counter = 1f * vibFreq;
	}

	public void ShakeCameraIn3Second( float mag ) {
		magnitude = mag;
		counter = 3f * vibFreq;
	}
	
	public void ShakeCamera( float duration ) {
		// Duration is a step count, so ShakeCamera(300) runs 300 steps (10 seconds) starting at
		// magnitude 0.03.
		magnitude = duration/10000;
		counter = duration;
	}
	public void ShakeCameraX( float duration, float mag ) {
		shakeX = true;
		shakeY = false;
		magnitude = mag;
		counter = duration;
	}
	public void ShakeCameraY( float duration, float mag ) {
		shakeX = false;
		shakeY = true;
		magnitude = mag;
		counter = duration;
	}
	public void ShakeCameraXY( float duration, float mag ) {
		shakeX = true;
		shakeY = true;
		magnitude = mag;
		counter = duration;
	}
}
