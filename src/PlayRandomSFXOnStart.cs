/*
 * Plays one clip chosen at random from clips on Start; clips must not be empty.
 */
using System;
using System.Security.Authentication;
using UnityEngine;

public class PlayRandomSFXOnStart : MonoBehaviour
{
	public AudioClip[] clips;

	void Start ()
	{
		GetComponent<AudioSource>().PlayOneShot (clips [UnityEngine.Random.Range (0, clips.Length)]);
	}
}
