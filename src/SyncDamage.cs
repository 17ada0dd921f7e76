/*
 * Forwards a health value to the other room members, and writes health values that arrive from
 * peers into the assigned damageable part.
 */
using UnityEngine;

public class SyncDamage : Photon.MonoBehaviour {
	
	public SimDamagablePart damagable;
	
	void Start () {
		
	}
	
	void SetSyncHealth (GameObject source) {
		damagable = source.GetComponent<SimDamagablePart>();
	}
	
	void SyncHealth (float health) {
		
		// The value is sent only when a part is assigned and the game is online.
		if (damagable != null && !PhotonNetwork.offlineMode) {
			
		    photonView.RPC(
				"RPC_Damage",
				PhotonTargets.Others,
				new object[] {
					health
				}
			);
			
		}
	}
	
	[RPC]
	void RPC_Damage (float health) {
		if (damagable) {
			damagable.health = health;
		}
	}
}
