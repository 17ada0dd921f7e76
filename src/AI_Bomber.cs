/*
 * Drives an AI bomber between two modes, Search and Attack. Every five seconds it looks for the
 * nearest collider tagged "USASmoke" on targetLayer. Every two seconds it switches modes once per
 * change: a new target enables a randomly headed bombing waypoint on it and steers the aircraft to
 * tBombInitialPoint. Losing the target restores the normal waypoint. When a waypoint is reached,
 * it fires after a delay.
 */
using UnityEngine;
using System.Collections;

public class AI_Bomber : MonoBehaviour {

	public AI_FixedWing_Aircraft AI_aircraft;
	public BomberMode bomberMode = BomberMode.Search;
	public enum BomberMode{
		Attack,
		Search
	}
	public LayerMask targetLayer;
	string targetTag = "USASmoke";
	float fireDelay = 1.25f;
	public Transform tWaypoint;
	public Transform tResumeWaypoint;
	public Transform myTarget;
	public Transform tBombingWP;
	public Transform tBombInitialPoint;
	Transform t;
	float range = 8000f;

	void Start () {
		tBombingWP.gameObject.SetActive(false);
		// The bombing waypoint is detached from the bomber so that it stays fixed in the world
		// once it is placed on a target.
		tBombingWP.parent = null;

		t = transform;

		InvokeRepeating("SearchTarget", 5f, 5f);
		InvokeRepeating("SlowUpdate",2f,2f);

	}

	void SearchTarget(){
		// A target that is already held is kept until Unity reports it as destroyed.
		if (myTarget != null) {
			return;
		}

		Collider[] targets = Physics.OverlapSphere(t.position, range, targetLayer.value);

		// Starting minDist at range keeps only colliders strictly closer than 8000. When two are
		// equally close, the earlier one in the array wins.
		float minDist = range;
		int minTargetIndex = -1;

		for (int i=0; i<targets.Length; i++) {

			if (targets[i].tag == targetTag){
				float dist = (targets[i].transform.position - t.position).magnitude;
				if (dist < minDist){
					minTargetIndex = i;
					minDist = dist;
				}
			}


		}

		if (minTargetIndex != -1) {
			myTarget = targets[minTargetIndex].transform;
		}

	}

	void SlowUpdate(){

		if (myTarget) {
			
			// The mode check makes the waypoint setup run only on the first tick after a target
			// appears, not every two seconds.
			if (bomberMode == BomberMode.Search){
				bomberMode = BomberMode.Attack;

				tWaypoint.gameObject.SetActive(false);
				tBombingWP.gameObject.SetActive(true);
				tBombingWP.position = myTarget.position;
				// A random yaw between 0 and 360 sets the direction the waypoint faces over the
				// target.
				tBombingWP.eulerAngles = new Vector3 (0f, Random.Range(0f, 360f), 0f);
				AI_aircraft.tTarget = tBombInitialPoint;
			}

		} else {
			if (bomberMode == BomberMode.Attack){
				bomberMode = BomberMode.Search;

				tBombingWP.gameObject.SetActive(false);
				tWaypoint.gameObject.SetActive(true);
				AI_aircraft.tTarget = tResumeWaypoint;
			}
		}


	}

	IEnumerator AI_WaypointReached(GameObject wp){
		yield return new WaitForSeconds(fireDelay);
		// Fire is broadcast to this object and all its children after fireDelay, 1.25 s.
		BroadcastMessage("Fire");
	}
}
