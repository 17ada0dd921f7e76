using UnityEngine;

public class AircraftMasterSetting : MonoBehaviour {
	public bool isAI_Aircraft = true;

	void Awake(){
		BroadcastMessage ("SetAIAircraft", SendMessageOptions.DontRequireReceiver);
	}
}
