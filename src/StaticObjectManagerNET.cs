using UnityEngine;

/// <summary>
/// Network manager of an AI or static object: the actor. Asks the actor to connect its parts to
/// the sync components on this object (SyncAutoPilot, SyncDamage, SyncMovement).
/// </summary>
public class StaticObjectManagerNET : MonoBehaviour {

	public GameObject actor;

	void Start () {
		if (actor) {
			actor.BroadcastMessage ("RequestSyncConnnect", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
