/*
 * Activates this object's children only while the tagged player is within minDistance, checking
 * once a second.
 */
using UnityEngine;

public class PlayerDistanceGroupManager : MonoBehaviour {

	public GameObject player;	
	public float minDistance = 5000;
	public float playerDistance;
	Transform tPlayer;
	Transform t;
	public bool enable;

	// Use this for initialization
	void Start () {
		t = transform;
		InvokeRepeating ("SlowUpdate", 1, 1);

		// Children start inactive until the first distance check finds the player close enough.
		enable_children (false);

	}

	void SlowUpdate () {
		
		if (player==null) {
			// Searches by tag again whenever no player is set, so the target is picked up once it
			// appears.
			player = GameObject.FindGameObjectWithTag ("Player");

			if (player) {
				tPlayer = player.transform;
			}

		}
			

		if (tPlayer) {
			playerDistance = Vector3.Distance (tPlayer.position, t.position);

			// The enable flag limits SetActive calls to transitions; with 5000, a distance of 4999
			// turns children on and 5001 turns them off.
			if (playerDistance <= minDistance && !enable) {
				enable_children (true);
			} else if (playerDistance > minDistance && enable) {
				enable_children (false);
			}
		}
	}

	void enable_children (bool status) {
		enable = status;
		for (int i=0; i<t.childCount; i++) {
			Transform c = t.GetChild (i);
			c.gameObject.SetActive (status);
		}

	}

}
