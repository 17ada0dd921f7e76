/*
 * On a Trigger message, sends this object's texts to every showTexts receiver under
 * FlightEnvironment. That object is found once, in Awake.
 */
using UnityEngine;

public class TextOnEnable : MonoBehaviour {
	public string[] texts;
	
	private GameObject flightEnv;
	
	// Use this for initialization
	void Awake () {
		flightEnv = GameObject.Find ("FlightEnvironment");
	}
	
	void Trigger () {
		flightEnv.BroadcastMessage ("showTexts", texts);
	}
}
