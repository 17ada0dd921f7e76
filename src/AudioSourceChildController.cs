/*
 * Copies this object's AudioSource enabled state, volume and pitch onto another AudioSource every
 * frame.
 */
using UnityEngine;

public class AudioSourceChildController : MonoBehaviour {
	public AudioSource audChild;
	// Update is called once per frame
	void Update () {
		audChild.enabled = GetComponent<AudioSource>().enabled;
		audChild.volume = GetComponent<AudioSource>().volume;
		audChild.pitch = GetComponent<AudioSource>().pitch;
	
	}
}
