/*
 * Spawns a scene object on the master client for any requester: directly in offline mode,
 * otherwise through an RPC to the master.
 */
using UnityEngine;

public class MasterGeneralServerNET : Photon.MonoBehaviour
{
	private Transform tSeaLevel;

	void Awake(){
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
	}

	void RequestSpawnSceneObject(object[] objs){
		if(PhotonNetwork.offlineMode){
			RPC_RequestSpawnSceneObject(objs);
		}else{		
			photonView.RPC("RPC_RequestSpawnSceneObject", PhotonTargets.MasterClient, objs);
		}
	}


	[RPC]
	void RPC_RequestSpawnSceneObject(object[] objs){
		
		if(PhotonNetwork.isNonMasterClientInRoom){
			return; // let the masterclient to do the masterwork.
		}
		
		// Expects a rotation, an offset from the sea-level marker and a prefab name. Slot 2 is
		// then overwritten with the network time, and the array goes out as instantiation data.
		Quaternion q = (Quaternion)objs[0];
		Vector3 pos0 = (Vector3)objs[1];
		string refresherName = (string)objs[2];
		objs[2] = PhotonNetwork.time;
		PhotonNetwork.InstantiateSceneObject(refresherName, tSeaLevel.position+pos0, q, 0, objs);
	}

}
