/*
 * Toggles a top-down map view. Enabling it swaps the scene lights for the map light, turns on the
 * map camera and UI, asks the player to autopilot, and then centres and zooms on the player or the
 * battle. Disabling it reverses these steps and asks the cached player to resume autopilot.
 */
using UnityEngine;

public class MapCameraController : MonoBehaviour {

	public PinchZoom pinchZoom;
	public TranslateCamera translateCamera;
	
	public MapUIController mapUIController;
	
	public Light sunLight;
	public Light moonLight;
	public Light myLight;
	public Camera myCamera;
	
	private GameObject player;
	
	/// <summary>
	/// Records the camera's starting position. Its height is reused by every jump, so the map
	/// altitude stays fixed.
	/// </summary>
	private Transform t_org;
	
	// Use this for initialization
	void Start () {
	
		// The player is still null here, so no ResumeAutoPilot message is sent at startup.
		DisableMap();
		
		t_org = new GameObject().transform;
		t_org.parent = transform;
		t_org.position = myCamera.transform.position;
		t_org.name = "t_org_camera";
		
	}
	
	public void EnableMap () {
		
		translateCamera.gameObject.SetActive(true);
		mapUIController.gameObject.SetActive(true);
		
		sunLight.enabled = false;
		moonLight.enabled = false;
		myLight.enabled = true;
		
		myCamera.enabled = true;
		
		player = GameObject.FindGameObjectWithTag("Player");
		if (player) {
			player.BroadcastMessage ("StartAutoPilot", SendMessageOptions.DontRequireReceiver);
		}
		
		// A zero-delay Invoke, so the jump runs on a later update rather than inside this call.
		Invoke("JumpToPlayerLocation", 0);
	}
	
	public void DisableMap () {
		
		if (player) {
			player.BroadcastMessage ("ResumeAutoPilot", SendMessageOptions.DontRequireReceiver);
		}
		
		translateCamera.gameObject.SetActive(false);
		mapUIController.gameObject.SetActive(false);
		
		sunLight.enabled = true;
		moonLight.enabled = true;
		myLight.enabled = false;
		
		myCamera.enabled = false;
	}
	
	/// <summary>
	/// Only x and z come from the caller. The height stays at the recorded start height.
	/// </summary>
	public void JumpToLocation (float x, float z) {
		translateCamera.TranslateToPosition (new Vector3(x, t_org.position.y, z));	
	}
	
	public void JumpToPlayerLocation () {
		player = GameObject.FindGameObjectWithTag("Player");
		
		if (player) {
			
			// Aircraft types not listed keep the current zoom.
			switch (Global.PlayerAircraftType) {
				case "bomber":
				case "carrier_fighter":
				case "land_fighter":
					setCameraOrthoZoomSize(10000);
					break;	
				case "tank":
					setCameraOrthoZoomSize(1000);
					break;
				case "naval":
					setCameraOrthoZoomSize(7500);
					break;
			}
			
			
			JumpToLocation (player.transform.position.x, player.transform.position.z);
		} else {
			
			// With no player, zoom follows the room name, compared case-insensitively. "tank" is
			// checked first, so a name containing both words gets 1000. Without a room the zoom is
			// unchanged.
			GameObject go_battleCenter = GameObject.FindGameObjectWithTag("BattleCenter");
			
			if (PhotonNetwork.room != null) {
				if (PhotonNetwork.room.name.ToLower().Contains("tank")) {
					setCameraOrthoZoomSize(1000);	
				} else if (PhotonNetwork.room.name.ToLower().Contains("naval")) {
					setCameraOrthoZoomSize(7500);
				} else {
					setCameraOrthoZoomSize(30000);
				}
			}
			
			if (go_battleCenter) {
				JumpToLocation (go_battleCenter.transform.position.x, go_battleCenter.transform.position.z);
			} else {
				JumpToLocation (0,0);
			}
		}
		
	}
	
	public void setCameraOrthoZoomSize (float val) {
		pinchZoom.ZoomToOrthoSize(val);
	}
	
}
