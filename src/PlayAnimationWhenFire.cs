/*
 * Plays the default Animation on each Fire message unless it is already playing.
 */
using System.Security.Authentication;
using UnityEngine;

public class PlayAnimationWhenFire : MonoBehaviour
{
	void Fire ()
	{
		if (!GetComponent<Animation>().isPlaying) {
			GetComponent<Animation>().Play ();
		}
	}
}
