/*
 * Shows the pause or resume button for Everyplay screen recording to match its state: both hidden
 * when not recording, resume while paused, pause while recording. Start hides both and refreshes
 * two seconds later, while the click handlers change the recording state and refresh at once.
 */
using System.Security.Authentication;
using UnityEngine.UI;
using UnityEngine;

public class PauseRecorderController : MonoBehaviour
{

	public Button recorderPause;
	public Button recorderResume;
	
	void Start ()
	{
		recorderPause.gameObject.SetActive (false);
		recorderResume.gameObject.SetActive (false);

		UpdateRecorderButton ();
	}
	
	public void UpdateRecorderButton ()
	{
		// Each call schedules its own refresh two seconds later.
		Invoke ("UpdateRecorderButton_Delay", 2f);
	}
	
	public void UpdateRecorderButton_Delay ()
	{
		if (Everyplay.IsRecording ()) {
			if (Everyplay.IsPaused ()) {
				recorderResume.gameObject.SetActive (true);
				recorderPause.gameObject.SetActive (false);
			} else {
				recorderResume.gameObject.SetActive (false);
				recorderPause.gameObject.SetActive (true);
			}
		} else {
			recorderPause.gameObject.SetActive (false);
			recorderResume.gameObject.SetActive (false);
		}
	}
	
	public void onclick_Pause ()
	{	
		Everyplay.PauseRecording ();
		UpdateRecorderButton_Delay ();
	}
	
	public void onclick_Resume ()
	{	
		Everyplay.ResumeRecording ();
		UpdateRecorderButton_Delay ();
	}
}
