/*
 * Relays cloud calls to VelnodexCloudAPI as coroutines started by message; the static strings hold
 * the underscored method names. Start loads the pilot profile and schedules LateStart after 3
 * seconds, unless a fresh start was flagged. LateStart registers a callsign other than guest once
 * per run. The transaction methods broadcast SaveGameData before sending the purchase data with
 * the callsign.
 */
using UnityEngine;
using System.Collections;

public class VelnodexCloudAPIAccess : MonoBehaviour {
	public static string SaveTransactionData = "_SaveTransactionData";
	public static string SaveTransactionDataShort = "_SaveTransactionDataShort";
	/// <summary>
	/// Static, so it lasts for the application run; LateStart sets it the first time and skips
	/// registration afterwards.
	/// </summary>
	public static bool application_started;
	public static string FraudReport = "_FraudReport";
		
	// Use this for initialization
	void Start () {
		GlobalPilotProfile._LoadSettings();
		if(VelnodexCloudDataSaveRestoreManager.didFreshStarted==false)
			Invoke("LateStart", 3);
	}
	
	void LateStart() {
		if (!application_started)
		{
			application_started = true;
			
	        // Compared in lower case, so "Guest" or "GUEST" is never registered.
	        if (GlobalPilotProfile.profileCallsign.ToLower() != "guest")
			{
				BroadcastMessage("_RegisterCallsign", GlobalPilotProfile.profileCallsign, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Each coroutine only waits for its request to finish; the reply and any error are not
	/// examined.
	/// </summary>
	IEnumerator _SaveTransactionData(string purchaseData) {
		BroadcastMessage("SaveGameData", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0);			//give time to actually save the game for Android platform
		WWW www = FindObjectOfType<VelnodexCloudAPI>().SaveTransactionData(GlobalPilotProfile.profileCallsign, purchaseData);
		while (!www.isDone) yield return null;
	}
	
	IEnumerator _SaveTransactionDataShort(string purchaseData) {
		BroadcastMessage("SaveGameData", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0);			//give time to actually save the game for Android platform
		WWW www = FindObjectOfType<VelnodexCloudAPI>().SaveTransactionDataShort(GlobalPilotProfile.profileCallsign, purchaseData);
		while (!www.isDone) yield return null;
	}

	IEnumerator _RegisterCallsign(string callsign) {
		WWW www = FindObjectOfType<VelnodexCloudAPI>().RegisterCallsign(callsign);
		while (!www.isDone) yield return null;
	}	
	
	IEnumerator _FraudReport(string info) {
		WWW www = FindObjectOfType<VelnodexCloudAPI>().FraudReport(GlobalPilotProfile.profileCallsign, info);
		while (!www.isDone) yield return null;
	}

}
