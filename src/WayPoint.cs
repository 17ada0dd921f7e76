/*
 * When an object tagged Player enters its trigger, a waypoint reports its name to an
 * OnWaypointCompleted receiver above it. It then activates nextWP and disables itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WayPoint : MonoBehaviour {
	public bool testReach;
	public GameObject nextWP;
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {
			// RequireReceiver makes Unity log an error if no ancestor handles the message.
			SendMessageUpwards("OnWaypointCompleted", name, SendMessageOptions.RequireReceiver);
			
			if(nextWP) {
				nextWP.SetActive(true);
			}
			
			gameObject.SetActive(false);
		}
	}
	
}
