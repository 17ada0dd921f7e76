/*
 * Button handlers for the pause menu. Resume restores time and audio and moves the camera rig to
 * position 4 or 1, depending on how the menu was opened. Restart broadcasts ReSpawnPlayer in one
 * of two modes, Spectator swaps the player and camera pivots for a spectator pivot, and End Game
 * broadcasts GameStop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Security.Authentication;

public class PausePanelScript : MonoBehaviour
{

	public GameObject Spectator_CameraPivot_prefab, FlightEnvironmentObject;
	public CameraManager cameraManager;
	public CameraMover cameraMover;
	public bool activatteByTapMenu;

	public void Start ()
	{
	
	}

	public void btnResume ()
	{
		Time.timeScale = 1f;
		AudioListener.pause = false;
		if (activatteByTapMenu) {
			cameraMover.SetCurrentPos (4);
		} else {
			cameraMover.SetCurrentPos (1);
		}
		activatteByTapMenu = false;
	}
	
	public void btnRestart (int mode)	// 0 = btnRestart, 1 = btnReturn To Battle
	{	
		cameraMover.SetCurrentPos (3);
		switch (mode) {
		case 0:
			FlightEnvironmentObject.BroadcastMessage ("ReSpawnPlayer", true, SendMessageOptions.DontRequireReceiver);
			break;
		case 1:
			Global.PlayerAircraftName = "AA_" + GlobalPilotProfile.selectedCountry + "_20mm_single_player";
			// Same settings as RespawnNow mode 1 in PanelSpawnDelayController: the aa type, a
			// country-based prefab name, and false passed to ReSpawnPlayer.
			Global.PlayerAircraftType = AircraftInfo.AircraftType.aa.ToString ();
			FlightEnvironmentObject.BroadcastMessage ("ReSpawnPlayer", false, SendMessageOptions.DontRequireReceiver);
			break;
		}
	}

	public void btnSpectator ()
	{
		Time.timeScale = 1f;
		AudioListener.pause = false;
		cameraMover.SetCurrentPos (4);
		activatteByTapMenu = false;
		GameObject cp1 = null;
		GameObject cp2 = null;
		GameObject cp3 = null;
		// Defaults used when no CamPivot2 exists, which leaves the spectator pivot at the origin
		// with no rotation.
		Vector3 oldPosition = Vector3.zero;
		Quaternion oldRotation = Quaternion.identity;
		cp1 = GameObject.FindGameObjectWithTag ("CamPivot1");
		if (cp1) {
			Destroy (cp1);
		}
		cp2 = GameObject.FindGameObjectWithTag ("CamPivot2");
		if (cp2) {
			// Only the second pivot's pose is kept, so the spectator view starts where that pivot
			// was.
			oldPosition = cp2.transform.position;
			oldRotation = cp2.transform.rotation;
			Destroy (cp2);
		}
		cp3 = GameObject.FindGameObjectWithTag ("CamPivot3");
		if (cp3) {
			Destroy (cp3);
		}
		
		GameObject playerDestroy;
		playerDestroy = GameObject.FindGameObjectWithTag ("Player");
		if (playerDestroy) {
			Destroy (playerDestroy);
		}
		
		// Uses the CameraManager found by the CamManager tag, not the cameraManager field, and
		// expects that tagged object to exist.
		GameObject.FindGameObjectWithTag ("CamManager").GetComponent<CameraManager> ().ActiveCamera (2);
		Instantiate (Spectator_CameraPivot_prefab, oldPosition, oldRotation);
		
		FlightEnvironmentObject.BroadcastMessage ("OnSpectatorMode", SendMessageOptions.DontRequireReceiver);
	}
	
	public void btnEndGame ()
	{
		FlightEnvironmentObject.BroadcastMessage ("GameStop");
	}

	/// <summary>
	/// Coroutine that only waits a zero-second delay.
	/// </summary>
	public IEnumerator TouchTap (string source)
	{
		yield return new WaitForSeconds (0f);
	}
}
