/*
 * Runs the take-off and landing lesson. Once an object tagged Player exists, it waits five seconds
 * and broadcasts Start_TutorialBasicControls, which starts the coroutine here. The coroutine shows
 * a welcome, hands control to the tutorial manager's basic-controls panel and waits for its flag
 * to clear. It then waits for the aircraft and for a forward airspeed of 30 before showing
 * lift-off text and the first waypoint. After that, OnWaypointCompleted gives instructions for
 * each named waypoint, and WP_7 awards 500 XP and quits after 30 seconds.
 */
using UnityEngine;
using System.Collections;

public class TutorialTakeoffLanding : MonoBehaviour {
	
	public Transform[] waypoints;
	
	// Use this for initialization
	void Start () {

		// Kept for the coroutine, which starts the basic-controls panel through it and watches its
		// tutorialRunning flag.
		tutorialManager = FindObjectOfType<MainGamePlayTutoriaManager>();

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

	private MainGamePlayTutoriaManager tutorialManager;

	IEnumerator Start_TutorialBasicControls(){
		
		string[] texts1 = {
			"Welcome to Pearl Harbor",
			"Today we are going to learn the basic\n of aircraft take-off and landing.",
			"Start with a quick tour on the basic controls."
		};
		SendMessageUpwards("showTexts",texts1);
		while (NaviText.isBusy) {
			yield return new WaitForSeconds(1f);
		}

		tutorialManager.Start_TutorialBasicControls ();
		// This waits until End_TutorialBasicControls clears the flag, which ties the lesson's
		// progress to the player closing the controls tour.
		while (tutorialManager.tutorialRunning) {
			yield return new WaitForSeconds(1f);
		}

		string[] texts2 = {
			"Increase throttle to 100% power to start take-off.",
			"Do not pull up until your speed reachs 80 mph or become green."
		};
		SendMessageUpwards("showTexts",texts2);
		// The flag was already cleared by the loop above, so this only waits if the controls tour
		// has been started again.
		while (tutorialManager.tutorialRunning) {
			yield return new WaitForSeconds(0.25f);
		}

		SimAircraft acf = null;
		// Polls every 0.25 seconds until an aircraft exists; it still yields once after finding
		// one.
		while(acf==null){
			acf = FindObjectOfType<SimAircraft>();
			yield return new WaitForSeconds(0.25f);
		}

		// The lift-off prompt appears only once forward airspeed reaches 30.
		while(acf.fwdAirspeed<30f){
			yield return new WaitForSeconds(0.25f);
		}

		string[] texts3 = {
			"Now slightly pull up the control to lift off.",
			"Pull up too quickly or climbing too sharp will stall your aircraft."
		};
		SendMessageUpwards("showTexts",texts3);

		// The first waypoint appears together with the lift-off text, before NaviText finishes.
		waypoints[0].gameObject.SetActive(true);

		while (NaviText.isBusy) {
			yield return new WaitForSeconds(1f);
		}

		string[] texts5 = {
			"Excellent! ", 
			"Tap on GEAR button to retract the landing gear.",
			"Retract landing gear will minimize airdrag and \nwill increase speed significantly.",
			"Maintain your heading and follow the waypoint arrows.",
			"Climb to 3000 ft straight until we reachs the waypoint ahead.",
			"Watch your speed, always maintain speed above 100 mph."
		};
		// The coroutine ends after this batch; from here on, waypoint callbacks drive the lesson.
		SendMessageUpwards("showTexts",texts5);

	}

	void OnWaypointCompleted(string wpName){
		// Each waypoint name maps to one text batch, and names that match no branch are ignored.
		if (wpName == "WP_1") {
			string[] texts = {"Nice job! Proceed to next waypoint",
				"Tap on VIEW button for checkout other views."};
			SendMessageUpwards("showTexts",texts);
		}else if (wpName == "WP_2") {
			string[] texts = {"Proceed to next waypoint",
				"Tap on FIRE button to test your guns."};
			SendMessageUpwards("showTexts",texts);
		}else if (wpName == "WP_2.5") {
			string[] texts = {"Proceed to next waypoint"};
			SendMessageUpwards("showTexts",texts);
		}else if (wpName == "WP_3") {
			string[] texts = {"Proceed to next waypoint.",
				"Why not try some maneuvers and aerobatics."};
			SendMessageUpwards("showTexts",texts);
		}else if (wpName == "WP_4") {
			string[] texts = {"Great flight!",
				"Time for descent and land.",
				"Reduce throttle, reduce speed to 150 mph."};
			SendMessageUpwards("showTexts",texts);
		}else if (wpName == "WP_5") {
			string[] texts = {"Base approach!",
				"Maintain 150 mph",
				"Tap on GEAR to lower the undercarrige once speed is below 200 mph.",
				"Make sure landing gear is down (GREEN button)"};
			SendMessageUpwards("showTexts",texts);
		}else if (wpName == "WP_6") {
			string[] texts = {"Final approach!",
				"Use throttle to maintain 120 mph.",
				"Touch down at 80 mph."};
			SendMessageUpwards("showTexts",texts);
		}else if (wpName == "WP_7") {

			// Fixed 500 award with the same limit check: with a limit of 100000 it pays out only
			// below 99500.
			if(GlobalPilotProfile.player_silverMedal_amount < (GlobalPilotProfile.player_silverMedal_amount_limit-500)){
				GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount+500);
				GlobalPilotProfile.SaveSettings();
			}

			string[] texts = {"Congratulations!",
				"Landing is successful.",
				"You've earnt 500 XP"};
			SendMessageUpwards("showTexts",texts);

			// A longer 30-second delay before QuitGame than in the other tutorials.
			Invoke("QuitGame",30f);

		}
	}

	void QuitGame()
	{
		GlobalGameSession.displaySummaryPanel = false;
        GlobalGameSession.save();
        SendMessageUpwards("GameStop");
	}

}
