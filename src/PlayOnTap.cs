/*
 * Plays the attached AudioSource on a TouchTap message unless it is missing or already playing;
 * the source argument is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Authentication;

public class PlayOnTap : MonoBehaviour
{
	void TouchTap (string source)
	{
		if (GetComponent<AudioSource>() != null) {
			if (GetComponent<AudioSource>().isPlaying == false) {
				GetComponent<AudioSource>().Play ();
			}
		}
	}
}
