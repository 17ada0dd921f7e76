/*
 * Damages the player and shows a warning every two seconds while the player is outside this
 * trigger volume, treating the volume as the battle zone.
 */
using UnityEngine;

public class PlayerBlockerController : MonoBehaviour {

	public GameObject player;
	GameObject flightENV;
	// Use this for initialization
	void Start () {
		InvokeRepeating ("SlowUpdate", 2, 2);
		flightENV = GameObject.Find ("FlightEnvironment");
	}

	void SlowUpdate () {
		
		if (player) {
			
			// player is set only on leaving the zone and cleared on re-entry, so the penalty
			// repeats until the player returns.
			player.BroadcastMessage ("Damage", new Vector2 (10, 0) ,SendMessageOptions.DontRequireReceiver);
			flightENV.BroadcastMessage("showText", "You're running away from the battle.\nReturn to the battle zone immediately.");
		}
	}


	void OnTriggerExit (Collider other) {

		if (other.tag == "Player") {
			player=other.gameObject;
		}

	}

	void OnTriggerEnter (Collider other) {

		if (other.tag=="Player") {
			player = null;
		}

	}
}
