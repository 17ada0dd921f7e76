/*
 * Runs the cycle of choosing, counting down to and loading missions over Photon. After the local
 * client joins a room, the master client counts down and tells every client to load a randomly
 * chosen mission prefab, while other clients ask the master for the current index. RPCs go through
 * the PhotonView on the FlightEnvironment object and come back as missionManager_ messages; in
 * offline mode the handlers are called directly. A mission reports MissionSuccess or MissionFailed
 * upwards, and fifteen seconds later the master picks a new mission and restarts the countdown.
 */
using UnityEngine;
using System.Collections;

// This work with the script call Dyn_MissionPhotonView on the FlightEnv EMPTY WORLD object
public class Dyn_MissionManagerNetwork : MonoBehaviour
{
	public int missionIndex=0;
	public GameObject[] MissionPrefabs;
	
	public GameObject currentMission;
	
	
	PhotonView photonView;
	GameObject FlightEnv;
	public CameraMover uiCam;
	
	
	public int unityEditorStartTestIndex = 0;
	public bool testLoadMission=false;
	// Use this for initialization
	void Start ()
	{
		
		// With a single prefab there is nothing to brief, so the countdown is set to zero and
		// loading follows on the first tick.
		if(MissionPrefabs.Length==1)
		{
			countDownTime = 0;
		}
		missionIndex = Random.Range(0,MissionPrefabs.Length);
		
		uiCam = GameObject.FindGameObjectWithTag("UICamera").GetComponent<CameraMover>();
		this.FlightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
		photonView = FlightEnv.GetComponent<PhotonView>();
	}
	
	void PlayerDestroyed()
	{
		uiCam.SetCurrentPos(4);
	}
	
	int countDown=0;
	int countDownTime =5;
	
	IEnumerator missionManager_OnJoinedRoom()
	{
		yield return new WaitForSeconds(10f);
		if(PhotonNetwork.isMasterClient)
		{
			//I'm masterclient, I need to send RPC to the rest of us.
			Debug.Log ("I'm MasterClient, I gonna start mission.");
			countDown = countDownTime; // briefing time before mission.
			InvokeRepeating("CountDown", 1f,1f);
		}
		else
		{
			//ask masterclient to load mission
			photonView.RPC ("RPC_RequestLoadMission", PhotonTargets.MasterClient, PhotonNetwork.player);
		}
	}
	
	/// <summary>
	/// Runs once a second: it shows the current value, decrements it, and loads once the value is
	/// zero or below. With countDown 5, clients see 5, 4, 3, 2, 1, and the load follows the tick
	/// that showed 1. With 0, they see 0 and the load happens on that same tick.
	/// </summary>
	void CountDown()
	{
		Debug.Log ("New mission will start in "+countDown+" seconds.");
		if(PhotonNetwork.offlineMode)
		{
			missionManager_CountDown(countDown);
		}
		else
		{
			photonView.RPC ("RPC_CountDown", PhotonTargets.All, countDown);
		}
		countDown--;
		if(countDown<=0)
		{
			CancelInvoke("CountDown");
			if(PhotonNetwork.offlineMode)
			{
				missionManager_LoadMission(missionIndex);
			}
			else
			{
				photonView.RPC ("RPC_LoadMission", PhotonTargets.All, missionIndex);
			}
		}
	}
	
	void missionManager_CountDown(int count)
	{
		FlightEnv.BroadcastMessage("showText", "New mission will start in "+count+" seconds.");
	}
	
	void missionManager_LoadMission(int missionIndx)
	{
		GameObject loadedMission = null;
		loadedMission = GameObject.FindGameObjectWithTag("LoadedMission");
		if(loadedMission)
		{
			Destroy(loadedMission);
		}
		//masterclient resets all runtime gameobjects
		if(PhotonNetwork.isMasterClient)
		{
			// PhotonNetwork.Destroy acts for every client, so only the master clears the networked
			// AI of both sides before the new mission appears.
			GameObject [] aiArray = GameObject.FindGameObjectsWithTag("SIDE_1_AI_NETWORK");
			foreach(GameObject o in aiArray)
			{
				PhotonNetwork.Destroy(o);
			}
			aiArray = GameObject.FindGameObjectsWithTag("SIDE_2_AI_NETWORK");
			foreach(GameObject o in aiArray)
			{
				PhotonNetwork.Destroy(o);
			}
		}

		
		missionIndex = missionIndx;
		currentMission = GameObject.Instantiate(MissionPrefabs[missionIndx]) as GameObject;
		
		
		// The prefab is instantiated without a parent, so its world position and angles equal its
		// authored values. Reapplying them as local values after parenting places the mission
		// relative to this object. For example, under an unscaled parent, a prefab authored at
		// (100, 0, 50) ends up 100 and 50 units along this object's own axes.
		Vector3 pos = currentMission.transform.position;
		Vector3 rot = currentMission.transform.localEulerAngles;
		// Parenting here also lets messages sent upwards from inside the mission, such as
		// MissionSuccess, reach this component.
		currentMission.transform.parent = this.transform;
		currentMission.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
		currentMission.transform.localEulerAngles = new Vector3(rot.x, rot.y, rot.z);
	}
	
	void missionManager_RequestLoadMission(PhotonPlayer requester)
	{
		// Replies only to the asking player, with the index the master last chose or loaded.
		photonView.RPC ("RPC_LoadMission", requester, missionIndex);
	}
	
	IEnumerator MissionSuccess()
	{
		yield return new WaitForSeconds(5f);
		// Only the master sends the result RPC, so each client receives it once. Every client
		// still waits and calls MissionReload, which does nothing except on the master.
		if(PhotonNetwork.isMasterClient)
		{
			if(PhotonNetwork.offlineMode)
			{
				showMissionSuccess();
			}
			else
			{
				photonView.RPC ("RPC_showMissionSuccess", PhotonTargets.All);
			}
		}
		yield return new WaitForSeconds(10f);
		MissionReload();
	}

	void showMissionSuccess()
	{
	}
	
	void showMissionFailed()
	{
	}

	IEnumerator MissionFailed()
	{
		yield return new WaitForSeconds(5f);
		if(PhotonNetwork.isMasterClient)
		{
			if(PhotonNetwork.offlineMode)
			{
				showMissionFailed();
			}
			else
			{
				photonView.RPC ("RPC_showMissionFailed", PhotonTargets.All);
			}
		}
		yield return new WaitForSeconds(10f);
		MissionReload();
	}
	
	void MissionReload()
	{
		if(PhotonNetwork.isMasterClient)
		{
			missionIndex = Random.Range(0,MissionPrefabs.Length);
			Debug.Log ("I'm MasterClient, I gonna start a new mission.");
			countDown = countDownTime; // briefing time before mission.
			InvokeRepeating("CountDown", 1f,1f);
		}

	}
}
