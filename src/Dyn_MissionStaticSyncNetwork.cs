/*
 * Keeps the destroyed children of a static scene object in step across clients. A local
 * destruction is sent to other clients as "objectName/childName" and recorded in history. When a
 * non-master client calls InitMission, the master replays its history, and that client removes the
 * listed children without an explosion.
 */
using UnityEngine;
using System.Collections;

public class Dyn_MissionStaticSyncNetwork : MonoBehaviour
{
	PhotonView photonView;

	public ArrayList history = new ArrayList();//this list will store finsihed event

	Transform t;
	// Use this for initialization
	void Start () 
	{
		photonView = GameObject.FindGameObjectWithTag("FlightEnvironment").GetComponent<PhotonView>();
		t = transform;
	}
	
	

	void InitMission()
	{
		// Covers an InitMission call that arrives before Start has cached the view.
		if(photonView == null)
		{
			photonView = GameObject.FindGameObjectWithTag("FlightEnvironment").GetComponent<PhotonView>();
		}
		if(!PhotonNetwork.isMasterClient)
		{
			Debug.Log ("Mission request state sync");
			photonView.RPC("RPC_RequestObjectStates",PhotonTargets.MasterClient, PhotonNetwork.player, name);
		}

	}
	
	void SimDamageDestroyed(GameObject source)
	{
		photonView.RPC("RPC_SimDamagaDestroyed",PhotonTargets.Others, name+"/"+source.name);
		history.Add(source.name);//child destroyed
	}
	
	void static_sync_SimDamagaDestroyed(string source_path)
	{
		DestroyMyObject(source_path, true);
	}
	
	void DestroyMyObject(string source_path, bool willExplode)
	{
		// The path must contain a slash. "Bridge/Pylon2" gives owner "Bridge" and child "Pylon2",
		// and every object whose name differs from the owner ignores the message.
		string ss = source_path.Split('/')[0];
		string sc = source_path.Split('/')[1];
		if(ss == name)
		{
			//I'm affected
			Transform child = t.Find (sc);
			if(child)
			{
				if(willExplode)
				{
					child.BroadcastMessage("TotalDamage");
				}
				else{
					Destroy (child.gameObject);
				}
				history.Add(child.name);
			}
		}
	}
	
	void static_sync_RequestObjectStates(string source)
	{
		if(source == name)
		{
			for(int i=0; i<history.Count; i++)
			{
				photonView.RPC ("RPC_SyncInitStatus", PhotonTargets.Others, name+"/"+history[i].ToString());
			}
		}
	}
	
	void static_sync_SyncInitStatus(string source_path)
	{
		Debug.Log ("state sync received:"+source_path);
		DestroyMyObject(source_path, false);
	}
}
