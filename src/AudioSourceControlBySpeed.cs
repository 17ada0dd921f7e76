/*
 * Drives engine sound from platform speed. Volume follows speed, and pitch follows speed plus
 * acceleration; that pitch is shared with the idle engine source. It also sets the propeller
 * animation speed from the platform speed.
 */
using UnityEngine;

public class AudioSourceControlBySpeed : MonoBehaviour {
	public Rigidbody rig_platform;
	public AudioSource idleEngineSound;
	public AnimationControl propAnimationControl;
	private float propAnimationSpdNormal;
	float speed;
	//volume based on speed.
	float prevSpeed;
	float prevAlt;
	float deltaSpeed;
	float deltaEnergy;
	float deltaAlt;
	float vol;
	float pitch;
	float maxVolumeSpeedFactor = 100;
	// Use this for initialization
	void Awake () {
		GetComponent<AudioSource> ().volume = 0;
	}
	void Start () {
		if (propAnimationControl) {
			propAnimationSpdNormal = propAnimationControl.speed;
		}
		idleEngineSound.volume = 1;
	}
	
	// Update is called once per frame
	void Update () {
		speed = rig_platform.velocity.magnitude;
		deltaSpeed = speed - prevSpeed;
		prevSpeed = speed;
		// deltaSpeed/deltaTime is the acceleration. For example, speed 50 rising by 0.5 in a 0.02
		// s frame gives 25*10+50 = 300. A zero deltaTime falls back to speed alone.
		deltaEnergy = Time.deltaTime > 0 ? deltaSpeed/Time.deltaTime*10+speed : speed;
		// Reaches full volume at 100 and above.
		vol = Mathf.Min(speed/maxVolumeSpeedFactor ,1)   ;
		// An energy of 300 gives 0.8+1.5 = 2.3, which is clamped to 1.5; pitch then moves a
		// deltaTime share of the gap toward that each frame.
		pitch = Mathf.Lerp(pitch,Mathf.Clamp(0.8f+deltaEnergy*0.005f, 0.9f, 1.5f),  Time.deltaTime);
		GetComponent<AudioSource> ().volume = vol;
		GetComponent<AudioSource> ().pitch = pitch;
		idleEngineSound.pitch = pitch;
		if (propAnimationControl) {
			propAnimationControl.speed = propAnimationSpdNormal + speed;
		}
	}
}
