/*
 * Fetches a remote version code and compares it with the build's own; when the remote one is
 * higher, it asks through a yes/no message box whether to update. Start and checkGameVersion both
 * start the check coroutine by message, and a Yes reply opens the store page one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameVersionController : MonoBehaviour {

	public int latestVersionCode;

	public int currentVersionCode;

	// Use this for initialization
	void Start () {
	
		BroadcastMessage("_checkGameVersion");
	}
	
	public void checkGameVersion () {
	
		BroadcastMessage("_checkGameVersion");
		
	}

	IEnumerator _checkGameVersion() {

		WWW www = FindObjectOfType<VelnodexCloudAPI>().GetVersionCode();

        while(!www.isDone) {
            yield return null;
        }
        if (www.error != null) {
            Debug.Log(www.error);
			yield break;
        } else {
			if(www.text != null && www.text != string.Empty) {
				// int.Parse throws on any non-numeric reply, which ends the coroutine before the
				// comparison.
				latestVersionCode = int.Parse(www.text);
				currentVersionCode = Global.gameBundleVersionCode;
				if(currentVersionCode < latestVersionCode) {	

					SendMessageUpwards(
						MessageBoxCaller.MessageBox_Text,
						"A newer version is now available.\nWould you like to update?");
					SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject);
				}
			}

        }
	}

	void MsgBoxYesButton_clicked() {
		
		Invoke("ReviewOnAppStoreNow", 1.0f);
	}
	
	void ReviewOnAppStoreNow() {

		Application.OpenURL("https://play.google.com/store/apps/details?id=com.zalrevio.wingsofduty");	
	}
}
