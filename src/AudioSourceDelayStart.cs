/*
 * Keeps the AudioSource muted from Awake until delayMuteTime seconds after Start, then unmutes it.
 */
using UnityEngine;

public class AudioSourceDelayStart : MonoBehaviour {
	public float delayMuteTime = 5.0f;
	void Awake () {
		GetComponent<AudioSource>().mute = true;
	}
	
	// Use this for initialization
	void Start () {
		Invoke("SlowStart", delayMuteTime);
	}
	
	void SlowStart(){
		GetComponent<AudioSource>().mute = false;
	}
}
