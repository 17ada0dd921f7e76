/*
 * Holds static cloud-save settings: a snapshot name and separate flags for loading and saving
 * snapshots. The load flag is switched off when authentication succeeds.
 */
using UnityEngine;
using Prime31;
using System.Collections;
/// <summary>
/// Stores player values in three hashtables, one each for strings, floats and ints.
/// </summary>
[System.Serializable]
class AndroidPlayerData{
	public System.Collections.Hashtable hash_string; 
	public System.Collections.Hashtable hash_float; 
	public System.Collections.Hashtable hash_int; 
}
public class AndroidGameSaveController : MonoBehaviour{
	public static string snapShotName = "playerAccount3";
	public static bool enableLoadSnapshot = true;
	public static bool enableSaveSnapshot = false;
	public static void DeleteSnapshot(){
	}
	void _authenticationSucceededEvent(){
		// The load flag is cleared on the first successful authentication, so later
		// authentications skip this branch.
		if (enableLoadSnapshot) {
			enableLoadSnapshot = false;
		}
	}
	public void ShowSnapshots(){
		Debug.Log ("Showing Snapshots");
	}
	void SaveGameData(){
	}
	
	void LoadGameData(){
	}
}
