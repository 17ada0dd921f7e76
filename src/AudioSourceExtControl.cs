/*
 * Follows a controller AudioSource, scaling its volume by platform speed and its pitch by
 * pitchFactor, and keeps this source muted for the first 3 seconds.
 */
using UnityEngine;

public class AudioSourceExtControl : MonoBehaviour {
	public Rigidbody rig_platform;
	public AudioSource controllerAudioSource;
	public bool isSyncPitch = true;
	public float pitchFactor = 1;
	public float speedVolumeFactor = 25.0f;
	float speedFactor = 1;
	// Use this for initialization
	void Awake () {
		GetComponent<AudioSource>().mute = true;
	}
	void Start () {
		Invoke("SlowStart", 3);
	}
	
	void SlowStart(){
		GetComponent<AudioSource>().mute = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (rig_platform) {
			// For example, 50 m/s divided by 25 gives a factor of 2, doubling the controller
			// volume. With no rigidbody assigned, the factor stays at 1.
			speedFactor =  rig_platform.velocity.magnitude/speedVolumeFactor;
		}
		GetComponent<AudioSource>().volume = controllerAudioSource.volume * speedFactor;
		GetComponent<AudioSource>().pitch = controllerAudioSource.pitch*pitchFactor;
	}
}
