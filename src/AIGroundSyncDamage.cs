/*
 * Keeps the health of a networked ground object and its child parts in step between the Photon
 * master client and the other clients. On Start, every part is pointed at this GameObject.
 * Non-master clients then ask the master for the current health values. The master answers a
 * request only to the sender, while SyncHealth pushes the values to everyone else. Children are
 * always addressed by their index in simDamageChildren, so that array must have the same order on
 * every client.
 */
using UnityEngine;

public class AIGroundSyncDamage : Photon.MonoBehaviour {
	public SimDamagablePart simDamage;
	public SimDamagablePart[] simDamageChildren;
	public string id;

	void Start(){

		// Assigning damagableSync to the main part and each child links them all to this
		// GameObject.
		simDamage.damagableSync = gameObject;
		
		foreach (SimDamagablePart child in simDamageChildren) {
			child.damagableSync = gameObject;
		}


		// Only non-master clients ask for health; the master replies through RPC_Request_health
		// and RPC_Request_health_child.
		if (!PhotonNetwork.isMasterClient) {
			photonView.RPC ("RPC_Request_health", PhotonTargets.MasterClient);
			for (int k=0; k<simDamageChildren.Length; k++){
				// Children that are missing or inactive get no request, and their local values
				// stay as they are.
				if (simDamageChildren[k] != null && simDamageChildren[k].gameObject.activeSelf){
					photonView.RPC("RPC_Request_health_child", PhotonTargets.MasterClient, k);
				}

			}

		}

		// The first instantiation-data entry must be a string id; it is matched against each
		// SpawnOnStart's id.
		object[] instantiationData = photonView.instantiationData;
		id = (string)instantiationData [0];
		SpawnOnStart[] spawns = FindObjectsOfType<SpawnOnStart> ();
		// Every match reparents and snaps to the spawn point, so if several spawns share the id,
		// the last one found wins.
		foreach (SpawnOnStart spawn in spawns) {
			if (spawn.id == id) {
				transform.parent = spawn.transform;
				transform.localEulerAngles = Vector3.zero;
				transform.localPosition = Vector3.zero;
			}
		}

	}

	void SyncHealth(float health){
		// This sends the main part's current health field to all other clients.
		photonView.RPC ("RPC_Update_health", PhotonTargets.Others, simDamage.health);
		for (int k=0; k<simDamageChildren.Length; k++) {
			// Active children send their health, and null children send 0. Inactive children that
			// still exist send nothing.
			if (simDamageChildren[k] != null && simDamageChildren[k].gameObject.activeSelf){
				photonView.RPC("RPC_Update_health_child", PhotonTargets.Others, k, simDamageChildren[k].health);
			}
			else if (simDamageChildren[k] == null){
				photonView.RPC("RPC_Update_health_child", PhotonTargets.Others, k, 0f);
			}

			
		}
	}
	
	
	[RPC]
	void RPC_Request_health(PhotonMessageInfo info){
		photonView.RPC ("RPC_Update_health", info.sender, simDamage.health);
	}

	[RPC]
	void RPC_Request_health_child(int i, PhotonMessageInfo info){
		// An index outside the array is ignored, so no reply goes out.
		if (i < 0 || i >= simDamageChildren.Length){
			return;
		}
		// Unity's null test also treats a destroyed child as missing, and a missing child is
		// reported with health 0.
		if (simDamageChildren[i]){
			photonView.RPC ("RPC_Update_health_child", info.sender, i, simDamageChildren[i].health);
		}
		else{
			photonView.RPC ("RPC_Update_health_child", info.sender, i, 0f);
		}

	}
	
	[RPC]
	void RPC_Update_health(float _health){
		simDamage.health = _health;
		simDamage.GetHealthPercent();
	}

	[RPC]
	void RPC_Update_health_child(int index, float health){
		// A bad index or a missing local child drops the update silently.
		if (index < 0 || index >= simDamageChildren.Length){
			return;
		}
		if (simDamageChildren[index]){
			simDamageChildren[index].health = health;
			simDamageChildren[index].GetHealthPercent();
		}
	}
	
}
