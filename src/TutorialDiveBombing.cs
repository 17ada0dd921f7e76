/*
 * Runs the dive-bombing lesson. Once an object tagged Player exists, it waits five seconds and
 * broadcasts Start_TutorialBasicControls, which starts the coroutine here. The coroutine turns on
 * the first waypoint and shows two text batches. OnWaypointCompleted then reacts to waypoint
 * names: WP_1 gives the roll-and-dive instructions and WP_2 the release call. WP_3 treats any
 * ground kill as a hit, awards XP if it stays under the silver limit, shows the result and quits
 * ten seconds later.
 */
using UnityEngine;
using System.Collections;

public class TutorialDiveBombing : MonoBehaviour {

	public Transform[] waypoints;
	public int award_XP = 2000;
	
	// Use this for initialization
	void Start () {
		InvokeRepeating("SlowUpdate",1f,1f);

        HUDHightLightScript[] hhss = FindObjectsOfType<HUDHightLightScript>();
        foreach (HUDHightLightScript hhs in hhss)
        {
            hhs.minRadius = 500f;
        }
	}
	
	void SlowUpdate()
	{
		GameObject p = GameObject.FindGameObjectWithTag ("Player");
		if (p) {
			CancelInvoke("SlowUpdate");
			Invoke("_Start_TutorialBasicControls",5f);
		}
	}
	
	void _Start_TutorialBasicControls()
	{
		BroadcastMessage("Start_TutorialBasicControls");
	}


	IEnumerator Start_TutorialBasicControls(){

		// Only the first waypoint is activated here; the lesson moves forward through the names
		// passed to OnWaypointCompleted.
		waypoints[0].gameObject.SetActive(true);

		string[] texts1 = {
			"Welcome to Pearl Harbor",
			"Today we are going to learn the basic\n of dive bombing a naval target.",
			"Maintain your current altitude,\nfollow the arrow ahead.",
			"Maintain speed at 150 MPH with 75% throttle.                                               "
		};
		SendMessageUpwards("showTexts",texts1);
		while (NaviText.isBusy) {
			yield return new WaitForSeconds(1f);
		}

		string[] texts2 = {
			"We will flip the aircraft on top the ship target,                                          ",
			"Idle the throttle to deploy airbrakes while diving down,                                   ",
			"Drop payload at 2,000 feet and \n pull up in the opposite direction.                       "
		};
		// The second batch is sent without waiting on NaviText, and the coroutine ends here.
		SendMessageUpwards("showTexts",texts2);
	}

	/// <summary>
	/// Names that match no branch are ignored, so waypoints can report without triggering text.
	/// </summary>
	void OnWaypointCompleted(string wpName){


		if (wpName == "WP_1") {

			string[] texts = {"IDLE your throttle,",
				"Prepare to ROLL LEFT 180 degrees in...",
				"3..........",
				"2..........",
				"1..........",
				"NOW! ROLL and DIVE on target...........",
				"AIM the red crosshair at the ship,",
				"Wait for my signal for bomb drop."};
			SendMessageUpwards("showTexts",texts);

		}else if (wpName == "WP_2") {

			string[] texts = {"RELEASE bombs NOW!",
				"Pull out and head toward the opposite direction.",
				"FULL throttle!                                  ",
				"Land at base to complete the mission."};
			SendMessageUpwards("showTexts",texts);

		}else if (wpName == "WP_3") {
			
			// Any ground kill in the session counts as the bomb hitting, whatever the target was.
			if(GlobalGameSession.my_Ground_kills>0){

				// Uses the same limit check as the other tutorials: with a limit of 100000, the
				// 2000 award is paid below 98000.
				if(GlobalPilotProfile.player_silverMedal_amount < (GlobalPilotProfile.player_silverMedal_amount_limit-award_XP)){
					GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount+award_XP);
					GlobalPilotProfile.SaveSettings();
				}

				string[] texts = {"Congratulations!",
					"The bomb hit target.",
					"You've earnt " + award_XP + " XP"};
				SendMessageUpwards("showTexts",texts);
			}else{
				string[] texts = {"The bomb missed target.",
					"Please quit and try again!"};
				SendMessageUpwards("showTexts",texts);
			}

			// QuitGame runs whether the lesson passed or failed.
			Invoke("QuitGame",10f);

		}
	}

	void QuitGame()
	{
		GlobalGameSession.displaySummaryPanel = false;
		GlobalGameSession.save();
        SendMessageUpwards("GameStop");
	}
}
