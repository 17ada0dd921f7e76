/*
 * Outside online play, sends a one-off registration request at start for this device and
 * distribution. It passes the device ID and an active flag, both encoded with
 * GlobalSecurity.StringEnc.
 */
using UnityEngine;
using System.Collections;

public class OwnershipManager : MonoBehaviour {

	public string DB_url = "http://registry.example/";
	
	// Use this for initialization
	void Start () {
		if(Global.playOnlineMode){
			return;
		}
		
		BroadcastMessage("registerDevice",GlobalDist.gameDist.ToString());
		
	}
	
	IEnumerator registerDevice(string product){
		
		
		
		
		
		WWW www = new WWW(DB_url+"RegisterDevice.php?deviceID="+CryptedDeviceID()+"&product="+product+"&active="+CryptedYes(product));
		
		// Waits for the request to finish; the response is never read.
		yield return www;
		
	}
	
	string CryptedYes(string product){
		return GlobalSecurity.StringEnc(SystemInfo.deviceUniqueIdentifier+"_yes"+product);
	}
	
	string CryptedDeviceID(){
		return GlobalSecurity.StringEnc(SystemInfo.deviceUniqueIdentifier+"_"+SystemInfo.deviceModel);
	}
}
