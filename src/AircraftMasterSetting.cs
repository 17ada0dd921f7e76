/*
 * When flagged as an AI aircraft, it tells this object and its children during Awake, before any
 * Start runs on them.
 */
using UnityEngine;

public class AircraftMasterSetting : MonoBehaviour {
	public bool isAI_Aircraft = true;

	void Awake(){
		if (isAI_Aircraft) {
			BroadcastMessage ("SetAIAircraft", SendMessageOptions.DontRequireReceiver);
		}
	}
}
