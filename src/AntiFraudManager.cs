/*
 * On Start, asks the cloud API whether this device is on a VIP list. If the request fails or the
 * device is not a VIP, it runs a ban check. A ban match, a stored fraud flag, or the static
 * flagFraudDetect being set opens a suspension dialog. The dialog wipes the cloud data and stores
 * the flag again so the block lasts, and either button quits the app.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;

public class AntiFraudManager : MonoBehaviour {
	public CustomerSupportController customerSupportController;
	
	public static string report_info = string.Empty;
	
	static public bool flagFraudDetect;
	static public bool flagVIP;
	static public bool ignoreFraudFlag;
	
	
	
	// Use this for initialization
	void Awake () {
		
	}
	
	void Start () {
		// A match sets ignoreFraudFlag, which only skips the stored-flag check in VIPCheck; a
		// ban-list match or flagFraudDetect still opens the dialog.
		if (GlobalSecurity.OldDeviceID () == "YOUR_TRUSTED_DEVICE_ID") {
			ignoreFraudFlag = true;	
		}
		BroadcastMessage ("VIPCheck");
	}
	
	IEnumerator BanCheck(){
		WWW www = FindObjectOfType<VelnodexCloudAPI>().FraudCheck();
		
		while(!www.isDone){yield return null;}
		
		if(www.error != null)
		{
			Debug.Log (www.error);
		}
		else
		{
			// A match requires the whole response text to equal this device's ID.
			if(www.text == GlobalSecurity.DeviceID ())
			{
				FraudMessage ();
			}
		}
	}
	
	
	IEnumerator VIPCheck(){
		WWW www = FindObjectOfType<VelnodexCloudAPI>().VIPCheck();
		
		while(!www.isDone){yield return null;}
		
		if(www.error != null)
		{
			Debug.Log (www.error);
			BroadcastMessage("BanCheck");
		}
		else
		{
			if(www.text == GlobalSecurity.DeviceID ())
			{
				flagVIP = true;
				// A VIP device has its stored flag reset to 0, so the check below does not fire
				// for it.
				VelnodexCloud.SetFloat("flagFraudDetect", 0);
			}
			else
			{
				BroadcastMessage("BanCheck");
			}
		}
		
		
		// This runs after both the success and the error paths.
		if( VelnodexCloud.HasKey("flagFraudDetect")){
			if(VelnodexCloud.GetFloat("flagFraudDetect") == 1 && ! ignoreFraudFlag)
			{
				FraudMessage ();
			}
		}
		// Polls every 5 seconds, so flagFraudDetect set elsewhere shows the dialog within about 5
		// s; it is cleared first, so each setting shows the dialog once.
		InvokeRepeating("SlowUpdate", 0, 5);

	}
	
	void SlowUpdate(){
		if (flagFraudDetect) {
			flagFraudDetect = false;
			FraudMessage ();
		}	
	}
	
	public void FraudMessage(){
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Your game account has been suspended!\n Would you like to contact Customer Support?");
		SendMessageUpwards (MessageBoxCaller.MessageBoxYESNO, gameObject);
		// The wipe runs before the flag is written, so the flag survives it.
		VelnodexCloud.DeleteAll();
		VelnodexCloud.SetFloat("flagFraudDetect", 1);
		
	}
	public void MsgBoxYesButton_clicked(){
		customerSupportController.BroadcastMessage ("MsgBoxYesButton_clicked", SendMessageOptions.DontRequireReceiver);
		Application.Quit ();
	}
	
	public void MsgBoxNoButton_clicked(){
		Application.Quit ();
	}
}
