/*
 * Handles the map panel's buttons: respawn through the delay controller, switch to a spectator
 * camera, or broadcast GameStop.
 */
using UnityEngine;

public class MenuMapSpawnPanelController : MonoBehaviour
{
	public GameObject FlightEnvironmentObject;
	public GameObject Spectator_CameraPivot_prefab;
	
	public PanelSpawnDelayController panelSpawnDelayController;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void btnRespawn(int mode)
	{
		panelSpawnDelayController.RespawnWithDelay(mode);
	}

	public void btnSpectator()
	{		
		// Resets the time scale and unpauses audio so the spectator view runs normally.
		Time.timeScale = 1;
		AudioListener.pause=false;
		
		//close the touchinput
		FindObjectOfType<BasicTouchControlManager>().SetControlMode(BasicTouchControlManager.ControlMode.NONE);

		
		GameObject orginalGo = null;
		GameObject pivot =null;
		GameObject root = null;
		
		Vector3 spawnPos = Vector3.zero;
		Quaternion spawnRot = Quaternion.identity;


		// All three pivots and the player are destroyed. The spectator camera spawns at the
		// CamPivot2 pose if one exists, otherwise at the world origin with no rotation.
		orginalGo = GameObject.FindGameObjectWithTag("CamPivot1");
		if(orginalGo){
			Destroy(orginalGo);
		}
		pivot = GameObject.FindGameObjectWithTag("CamPivot2");
		if(pivot){
			spawnPos = pivot.transform.position;
			spawnRot = pivot.transform.rotation;
			Destroy(pivot);
		}
		root = GameObject.FindGameObjectWithTag("CamPivot3");
		if(root){
			Destroy(root);
		}
		GameObject pl = GameObject.FindGameObjectWithTag("Player");
		if(pl){
			Destroy(pl);
		}

		FindObjectOfType<BasicTouchControlManager>().SetControlMode(BasicTouchControlManager.ControlMode.SPECTATOR);
		Instantiate(Spectator_CameraPivot_prefab, spawnPos, spawnRot);

		FlightEnvironmentObject.BroadcastMessage("OnSpectatorMode", SendMessageOptions.DontRequireReceiver);
	}
	
	public void btnEndGame()
	{
		// No receiver option is given, so the default, which requires a receiver, applies.
		FlightEnvironmentObject.BroadcastMessage("GameStop");
	}
}
