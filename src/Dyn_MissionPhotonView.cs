/*
 * Relays Photon RPCs and scene events as Unity messages. Each handler rebroadcasts the call and
 * its argument to this object and its children. When an object tagged XTrash exists, the call also
 * goes to that object and its children, so mission managers and static sync components under
 * either root receive it. Every relay except the two mission result RPCs allows a missing
 * receiver.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class Dyn_MissionPhotonView : Photon.MonoBehaviour
{
	//send msg to external controlers
	GameObject XTrash;
	
	// Use this for initialization
	void Start ()
	{
		// Looked up only once, so an XTrash object created after Start is not reached.
		XTrash = GameObject.FindGameObjectWithTag("XTrash");
	}
	
	void PlayerDestroyed()
	{
		if(XTrash)
			XTrash.BroadcastMessage("PlayerDestroyed", SendMessageOptions.DontRequireReceiver);
		
	}
	
	void PhotonNetworkJoinedRoom()
	{
		this.BroadcastMessage("missionManager_OnJoinedRoom", SendMessageOptions.DontRequireReceiver);
		
		if(XTrash)
			XTrash.BroadcastMessage("missionManager_OnJoinedRoom", SendMessageOptions.DontRequireReceiver);
	}
	
	
	
	[RPC]void RPC_CountDown(int count)
	{
		this.BroadcastMessage("missionManager_CountDown", count, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash)
			XTrash.BroadcastMessage("missionManager_CountDown", count, SendMessageOptions.DontRequireReceiver);
	}
	
	[RPC] void RPC_LoadMission(int missionIndx)
	{
		this.BroadcastMessage("missionManager_LoadMission", missionIndx, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash)
			XTrash.BroadcastMessage("missionManager_LoadMission", missionIndx, SendMessageOptions.DontRequireReceiver);
	}
	
	[RPC]
	void RPC_RequestLoadMission(PhotonPlayer requester)
	{
		this.BroadcastMessage("missionManager_RequestLoadMission", requester, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash)
			XTrash.BroadcastMessage("missionManager_RequestLoadMission", requester, SendMessageOptions.DontRequireReceiver);
	}
	
	
	[RPC]void RPC_SimDamagaDestroyed(string source_path)
	{
		this.BroadcastMessage("static_sync_SimDamagaDestroyed", source_path, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash)
			XTrash.BroadcastMessage("static_sync_SimDamagaDestroyed", source_path, SendMessageOptions.DontRequireReceiver);
	}
	
	[RPC]void RPC_RequestObjectStates(PhotonPlayer requester, string source)
	{
		// Only the source name is passed on, not the requester; listeners answer with RPCs to all
		// other clients.
		this.BroadcastMessage("static_sync_RequestObjectStates", source, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash)
			XTrash.BroadcastMessage("static_sync_RequestObjectStates", source, SendMessageOptions.DontRequireReceiver);
	}	
	
	[RPC]void RPC_SyncInitStatus(string source_path)
	{
		this.BroadcastMessage("static_sync_SyncInitStatus", source_path, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash)
			XTrash.BroadcastMessage("static_sync_SyncInitStatus", source_path, SendMessageOptions.DontRequireReceiver);
	}	


	
	
	[RPC]void RPC_showMissionSuccess()
	{
		// Uses the default options, which require a receiver.
		this.BroadcastMessage("showMissionSuccess");
	}
	
	[RPC] void RPC_showMissionFailed()
	{
		this.BroadcastMessage("showMissionFailed");
	}
}
