/*
 * Runs the aerial gunner training. Once an object tagged Player exists, it waits five seconds and
 * broadcasts Start_TutorialBasicControls to this object and its children, which starts the
 * coroutine here. The coroutine shows three text batches, waiting on NaviText after each, and then
 * starts a 90-second window. From ten seconds in, it checks every second for four air kills.
 * Either that check or the 90-second timer calls MissionEnded, which awards XP on success, shows
 * the result and quits ten seconds later.
 */
using UnityEngine;
using System.Collections;

public class TutorialAerialGunner : MonoBehaviour {

	public int award_XP = 2000;

	// Use this for initialization
	void Start () {
		InvokeRepeating("SlowUpdate",1f,1f);

        HUDHightLightScript[] hhss = FindObjectsOfType<HUDHightLightScript>();
        foreach (HUDHightLightScript hhs in hhss)
        {
            // Every HUD highlight in the scene gets a minRadius of 500 for this lesson.
            hhs.minRadius = 500f;
        }
	}

	void SlowUpdate()
	{
		GameObject p = GameObject.FindGameObjectWithTag ("Player");
		// Polling stops at the first Player found, so the start chain runs only once.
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

		string[] texts1 = {
			"Welcome to Aerial Gunner training session.",
			"Maintain speed at 180 MPH with 75% throttle.                                               "
		};
		SendMessageUpwards("showTexts",texts1);
		while (NaviText.isBusy) {
			yield return new WaitForSeconds(1f);
		}

		string[] texts2 = {
			"To avoid enemy fighters attacking from the bottom,                                          ",
			"maintain low altitude as much as possible,                                   ",
			"There are four aerial targets for your practice\n at multiple distances.                       ",
			"Shoot them down as quickly as possible.                       ",
			"You have only 90 seconds to complete the objective."
		};
		SendMessageUpwards("showTexts",texts2);
		while (NaviText.isBusy) {
			yield return new WaitForSeconds(1f);
		}

		string[] texts3 = {
			"Get Ready...............",
			"3..........",
			"2..........",
			"1..........",
			"Start now!"
		};
		SendMessageUpwards("showTexts",texts3);
		while (NaviText.isBusy) {
			yield return new WaitForSeconds(1f);
		}
		// The 90-second limit starts only after the countdown texts have finished.
		Invoke("MissionEnded", 90f);
		
		yield return new WaitForSeconds(10f);

		InvokeRepeating("CheckMissionEnded",1f,1f);
	}

	void CheckMissionEnded()
	{
		if (GlobalGameSession.my_Air_kills >= 4) {
			CancelInvoke("CheckMissionEnded");
			MissionEnded ();
		}
	}

	void MissionEnded()
	{
		// CancelInvoke with no argument stops both the pending 90-second call and the repeating
		// check, so the result is shown only once.
		CancelInvoke();
		if (GlobalGameSession.my_Air_kills >= 4) {
			// XP is added only while the total stays under the limit minus the award: with a limit
			// of 100000 and an award of 2000, a total of 97999 pays out but 98000 does not.
			if(GlobalPilotProfile.player_silverMedal_amount < (GlobalPilotProfile.player_silverMedal_amount_limit-award_XP)){
				GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount+award_XP);
				GlobalPilotProfile.SaveSettings();
			}

			string[] texts = {
				"Congratulation!",
				"Mission accomplished!",
				"You've earnt " + award_XP + " XP"
			};
			SendMessageUpwards("showTexts",texts);
		} else {
			string[] texts = {
				"Time is up.",
				"Objective failed!",
				"Mission aborted!"
			};
			SendMessageUpwards("showTexts",texts);
		}

		Invoke ("QuitGame", 10f);

	}

	void QuitGame()
	{
		// The summary panel is turned off and the session is saved before GameStop is sent up the
		// hierarchy.
		GlobalGameSession.displaySummaryPanel = false;
		GlobalGameSession.save ();
        SendMessageUpwards("GameStop");
	}

}
