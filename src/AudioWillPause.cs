/*
 * Records the pause state and mutes the sibling AudioSource while paused.
 */
using UnityEngine;

public class AudioWillPause : MonoBehaviour
{
	public bool PauseStatus;

	private void Pause(bool status)
	{
		this.PauseStatus = status;
		base.GetComponent<AudioSource>().mute = status;
	}
}
