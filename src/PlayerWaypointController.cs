/*
 * Steps the player through an ordered list of waypoints and keeps only the current one active.
 * Start schedules a one-second poll and the first SetWP, both after ten seconds. Each poll
 * measures the distance from the current waypoint to the player. Within 1500 units it advances to
 * the next waypoint, and it stops polling after the last one.
 */
using UnityEngine;

public class PlayerWaypointController : MonoBehaviour {
	public Transform[] waypoints;
	public int iWP;
	public float wpDistance;
	private float wpRadius = 1500f;
	public GameObject player;

	// Use this for initialization
	void Awake () {
		foreach (Transform wp in waypoints) {
			wp.gameObject.SetActive(false);
		}
	}
	void Start () {
		InvokeRepeating ("SlowUpdate", 10f, 1f);
		Invoke ("SlowStart", 10f);
	}
	
	void SlowStart () {		
		SetWP (0);
	}
		
	void SlowUpdate () {
		// A poll that has no player only looks the player up, so measuring starts on the next
		// second.
		if (player == null) {
			player = GameObject.FindGameObjectWithTag("Player");
			return;
		}
		wpDistance = Vector3.Distance (waypoints [iWP].position, player.transform.position);
		if (wpDistance < wpRadius) {
			iWP++;
			if (iWP >= waypoints.Length) {
				CancelInvoke("SlowUpdate");
				return;
			}
			else {
				SetWP(iWP); 
			}
		} 
	}

	void SetWP(int wpIndex) {
		foreach (Transform wp in waypoints) {
			wp.gameObject.SetActive(false);
		}
		waypoints [wpIndex].gameObject.SetActive (true);
		// Components on the newly active waypoint and its children, such as GOEnableOnEnable or
		// TextOnEnable, receive Trigger. Objects without a Trigger method are ignored.
		waypoints [wpIndex].gameObject.BroadcastMessage ("Trigger", SendMessageOptions.DontRequireReceiver);
	}
}
