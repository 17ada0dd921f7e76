using UnityEngine;

/// <summary>
/// Sits on the root of a remote player's aircraft copy. Hands itself to the parts, and sends the
/// hits on the copy's parts to the aircraft's owner.
/// </summary>
public class StateSyncRemoteNET : MonoBehaviour {

	public PlayerManagerNET parentNETManager;

	void Start () {
		BroadcastMessage ("SetStateSyncRemoteRef", this, SendMessageOptions.DontRequireReceiver);
	}

	public void PartialDamage (string partName, Vector2 vDamage) {
		if (parentNETManager) {
			PhotonView view = parentNETManager.photonView;
			view.RPC ("RPC_PartialDamage", view.owner, partName, vDamage);
		}
	}
}
