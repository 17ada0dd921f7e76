/*
 * Handles the in-flight panel's tap on the ready-for-takeoff prompt. It hides the prompt and tells
 * the flight environment to start the launcher.
 */
using UnityEngine;
using System.Collections;

public class InFlightPanelScript : MonoBehaviour {
	
	public Camera cameraUI;
	
	public PausePanelScript pausePanelScript;
	
	public GameObject FlightEnvironmentObject;
	public CameraMover cameraMover;
	public SimWinchLaunch winchLauncher;
	
	public GameObject ReadyForTakeoff;
	public GameObject RaceStart;
	
	public CameraManager camManager;
	public bool isPaused;
	
	public GameObject player;
	
	public bool autoPilotOn;
	
	public TouchReceiver touchThrottle;
	
	
	void Start () {
		// Delayed 3 seconds. If a gamepad is available at that point, the camera on the camera
		// mover is disabled.
		Invoke("SlowStart", 3);
	}
	
	void SlowStart () {
				
		if (GamePadMainController.gamePadAvailable) {
			cameraMover.gameObject.GetComponent<Camera>().enabled = false;
		}
	}
	
	/// <summary>
	/// Only the "tapReadyForTakeoff" source has an effect. Any other source does nothing.
	/// </summary>
	IEnumerator TouchTap (string source) {
		
		if (source == "tapReadyForTakeoff") {
			ReadyForTakeoff.SetActive(false);	
			FlightEnvironmentObject.BroadcastMessage ("StartLauncher");
		}
		
		yield return new WaitForSeconds(0);
	}
	
	
	void Update () {
	
		// Searches by tag every frame until an object tagged Player is found.
		if (player == null) {
			player = GameObject.FindGameObjectWithTag("Player");
		}
		
	}
	
}
