/*
 * Tracks one aircraft in the trigger and notifies every receiver on entry and exit. Player-tagged
 * colliders always replace the target, while Aircraft-tagged ones are taken only when none is
 * tracked.
 */
using UnityEngine;

public class SimArresterLandingZone : MonoBehaviour {

	public Transform tTarget;
	public GameObject[] eventMsgReceivers;

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" || (other.tag=="Aircraft"&&tTarget==null)) {
			tTarget = other.transform; //aircraft
			foreach(GameObject go in eventMsgReceivers){
				go.BroadcastMessage ("AircraftEnter",tTarget,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (tTarget != null) {
			// Matching by name means another object with the same name also ends the tracking.
			if(other.name == tTarget.name){
				foreach(GameObject go in eventMsgReceivers){
					go.BroadcastMessage ("AircraftExit",tTarget,SendMessageOptions.DontRequireReceiver);//aircraft
				}
				tTarget = null;
			}
		}
	}
}
