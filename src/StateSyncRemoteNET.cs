using UnityEngine;

/// <summary>
/// Sits on the root of a remote player's aircraft copy. Hands itself to the parts, asks the
/// aircraft's owner for its current state, and sends the hits and radar warnings on the copy to the
/// owner.
/// </summary>
public class StateSyncRemoteNET : MonoBehaviour {

	public PlayerManagerNET parentNETManager;

	void Start () {
		BroadcastMessage ("SetStateSyncRemoteRef", this, SendMessageOptions.DontRequireReceiver);
		SendToOwner ("RPC_InitialStateSync");
	}

	void SendToOwner (string rpcName, params object[] args) {
		if (parentNETManager) {
			PhotonView view = parentNETManager.photonView;
			view.RPC (rpcName, view.owner, args);
		}
	}

	public void PartialDamage (string partName, Vector2 vDamage) { SendToOwner ("RPC_PartialDamage", partName, vDamage); }
	void SetLastDamageByPlayer (PhotonPlayer player) { SendToOwner ("RPC_SetLastDamageByPlayer", player); }
	void RWR_Vector_LOCK (Vector3 relPos) { SendToOwner ("RPC_RWR_Vector_LOCK", relPos); }
	void RWR_Vector_LAUNCH (Vector3 relPos) { SendToOwner ("RPC_RWR_Vector_LAUNCH", relPos); }
	void RWR_Vector_SEARCH (Vector3 relPos) { SendToOwner ("RPC_RWR_Vector_SEARCH", relPos); }
}
