/*
 * Plays the assigned clip once through the assigned audio source each time this object is enabled.
 */
using UnityEngine;

public class PlayOnEnable : MonoBehaviour {

	public AudioSource source;
	public AudioClip clip;

	void OnEnable()
	{
		source.PlayOneShot(clip);
	}
}
