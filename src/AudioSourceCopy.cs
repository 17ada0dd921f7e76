using UnityEngine;

public class AudioSourceCopy : MonoBehaviour {
	public AudioSource original;
	// Update is called once per frame
	void Update () {
		// Follows the original's volume and pitch each frame, so original must be assigned.
		GetComponent<AudioSource>().volume = original.volume;
		GetComponent<AudioSource>().pitch= original.pitch;
	}
}
