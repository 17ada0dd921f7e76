/*
 * Sets the audio volume each frame to volumeFactor times the rigidbody's speed divided by 200, so
 * 100 units per second at factor 1 gives 0.5.
 */
using UnityEngine;

public class WindNoiseController : MonoBehaviour {
	public Rigidbody rig;
	public UnityEngine.Audio.AudioMixerGroup mixerGroup;
	public float volumeFactor = 1.0f;
	float maxSpeed = 200f;
	
	// Update is called once per frame
	void Update () {
		GetComponent<AudioSource>().volume = volumeFactor * rig.velocity.magnitude / maxSpeed;
	}
}
