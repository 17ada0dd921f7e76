/*
 * A mission trigger that fires either when an object tagged Aircraft enters its collider
 * (Proximity) or when the surviving objects in objectGroup drop to objectCountMinimum
 * (ObjectCount, checked every two seconds). Firing records a victory for a Success result,
 * activates one target and deactivates another, and broadcasts displayTexts. It then deactivates
 * this object, so an inactive trigger neither polls nor receives collisions.
 */
using UnityEngine;

public class TriggerController : MonoBehaviour {
	public enum MissionResult {Success, Failed, None}
	public enum TriggerConditions { Proximity, ObjectCount }
	public TriggerConditions  triggerCondition;
	public MissionResult  missionResult = MissionResult.None;
	public int nextMissionIndex = 1;
	
	public string enableTargetName;
	public GameObject enableTarget;
	public string disableTargetName;
	public GameObject disableTarget;
	public GameObject[] objectGroup;
	public int objectCountMinimum;
	public int objectCount;
	public string[] displayTexts;
	
	public bool testTrigger;
	
	private GameObject flightEnv;
	// Use this for initialization
	void Awake () {
		// Making the collider a trigger means it raises OnTriggerEnter instead of physically
		// blocking the aircraft.
		if (GetComponent<Collider>()) {
			GetComponent<Collider>().isTrigger = true;
		}
		if (enableTarget) {
			// The enable target starts hidden and only appears when the trigger fires.
			enableTarget.SetActive (false);
		}
	}
	
	void Start () {
		flightEnv = GameObject.Find ("FlightEnvironment");
		
		if (triggerCondition == TriggerConditions.ObjectCount) {
			InvokeRepeating("CheckObjectCount", 2f, 2f);
		}
	}
	
	void CheckObjectCount() {
		int safeCount = 0;
		foreach (GameObject go in objectGroup) {
			// Destroyed objects compare equal to null in Unity, so only survivors are counted. For
			// example, 3 of 5 destroyed leaves 2, which fires with a minimum of 2.
			if (go != null) {
				safeCount++;
			}
		}
		objectCount = safeCount;
		if (safeCount <= objectCountMinimum) {
			CancelInvoke ("CheckObjectCount");
			TriggerAction ();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Aircraft") {
			if (triggerCondition == TriggerConditions.Proximity) {
				TriggerAction();	
			}
		}
	}
	
	void TriggerAction() {
		if (missionResult == MissionResult.Success) {
			GameObject player = GameObject.FindGameObjectWithTag ("Player");
			// With no Player present, a Success trigger returns before changing any target and
			// stays active.
			if (player == null) {
				return; 
			}
			GlobalGameSession.my_victories = 1;
		}
		
		// Targets not assigned in the inspector are looked up by name when the trigger first
		// fires.
		if (enableTarget == null) {
			enableTarget = GameObject.Find (enableTargetName);	
		}
		if (enableTarget) {
			enableTarget.SetActive (true);
		}
		
		if (disableTarget == null) {
			disableTarget = GameObject.Find (disableTargetName);
		}
		if (disableTarget) {
			disableTarget.SetActive (false);
		}
		
		if (displayTexts.Length > 0) {
			flightEnv.BroadcastMessage ("showTexts", displayTexts);
		}
		
		gameObject.SetActive (false);
	}
}
