/*
 * Activates one weapon loadout by configuration ID. A local instance takes the ID from Global,
 * moves the default weapons under the chosen loadout, and reports the ID upward. A remote instance
 * waits for UpdateLoadOutConfig.
 */
using UnityEngine;
using System.Collections;

public class LoadoutManager : MonoBehaviour {

	public WeaponsManager[] loadouts;
	
	public bool isRemote;
	
	public int configID;
	
	public GameObject[] defaultWeapons;
	
	private float delayTime;
	
		
	// Use this for initialization
	void Start () {
		configID = Global.loadoutConfigID;
		// delayTime is never assigned here, so it stays at its default of 0.
		Invoke("SlowStart", delayTime);
		
	}
	
	/// <summary>
	/// Every loadout is deactivated first, so only the selected one ends up active. configID must
	/// be a valid index into loadouts.
	/// </summary>
	void SlowStart () {
		foreach (WeaponsManager t1 in loadouts) {
			t1.gameObject.SetActive(false);
		}
		
		if (!isRemote) {
			
			loadouts[configID].gameObject.SetActive(true);
		
			foreach (GameObject t2 in defaultWeapons) {
				t2.transform.parent = loadouts[configID].gameObject.transform;
			}
			
			// ReLoad is broadcast from the loadout's parent, so sibling objects receive it as
			// well.
			loadouts[configID].transform.parent.gameObject.BroadcastMessage ("ReLoad");
			SendMessageUpwards ("SetLoadoutConfig", configID);
		}
	}
	
	IEnumerator InitialStateSync () {
		if (!isRemote) {
			yield return new WaitForSeconds(delayTime);
			SendMessageUpwards ("SetLoadoutConfig", configID);	
		}
	}
	
	/// <summary>
	/// Only remote instances act. Earlier activated loadouts are not deactivated here.
	/// </summary>
	void UpdateLoadOutConfig (int loadoutConfigID) {
		if (isRemote) {
			loadouts[loadoutConfigID].gameObject.SetActive (true);
			foreach (GameObject t2 in defaultWeapons) {
				t2.transform.parent = loadouts[loadoutConfigID].gameObject.transform;
			}
		}
	}
}
