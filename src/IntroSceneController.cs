/*
 * Runs the intro scene: on start it shows the agreement panel unless the agreement was accepted
 * earlier, and otherwise goes straight to loading the MainUI scene. Before loading, it tells the
 * save/restore manager whether this is a fresh start, judged by the WelcomeTutorialFinished key.
 * On a fresh start it also gives the manager three empty tables. A coroutine can also fetch a
 * player's data from the server by device id, write the returned values into the store, reload the
 * global settings and then load MainUI.
 */
using UnityEngine;
using System.Collections;

public class IntroSceneController : MonoBehaviour {
		
	public GameObject AdvertisementPanel;
	public GameObject AgreementPanel;
	public GameObject LoadingPanel;

	// Use this for initialization
	void Start () {
		ShowAgreement ();
		
	}
	
	void ShowAdvertisement () {
		AdvertisementPanel.SetActive (true);
	}

	public void ContinueButton_clicked()
	{
		AdvertisementPanel.SetActive (false);
		ShowAgreement ();
	}

	public void ShowMeButton_clicked()
	{
		Application.OpenURL ("https://crowdfunding.example/projects/portable-vr-headset");
	}


	/// <summary>
	/// Acceptance is kept in PlayerPrefs, so agreeing once skips the panel on later launches;
	/// disagreeing quits without writing the key.
	/// </summary>
	void ShowAgreement () {
		if (!PlayerPrefs.HasKey ("AgreementClicked")) {
			AgreementPanel.SetActive (true);
		} else {
			LoadGame();
		}
	}
	
	public void AgreeButton_clicked()
	{
		PlayerPrefs.SetInt ("AgreementClicked", 1);
		LoadGame ();
	}
	
	public void DisAgreeButton_clicked()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Both branches load MainUI; they differ only in the fresh-start flag and in resetting the
	/// three data tables.
	/// </summary>
	void LoadGame()
	{
		LoadingPanel.SetActive (true);
		if (VelnodexCloud.HasKey ("WelcomeTutorialFinished")) {
			VelnodexCloudDataSaveRestoreManager.didFreshStarted = false;
			Application.LoadLevel ("MainUI");
		} else {
			VelnodexCloudDataSaveRestoreManager.didFreshStarted = true;
			VelnodexCloudDataSaveRestoreManager.dataTable_String = new System.Collections.Hashtable();
			VelnodexCloudDataSaveRestoreManager.dataTable_Float = new System.Collections.Hashtable();
			VelnodexCloudDataSaveRestoreManager.dataTable_Int = new System.Collections.Hashtable();
			Application.LoadLevel("MainUI");
		}
	}
	
	// download data from game server if it's a blank game
	IEnumerator RestoreGameData(string device_id) 
	{
		Debug.Log("************************************************************* BLANK DATA RESTORE RUNNING");
		WWW www = FindObjectOfType<VelnodexCloudAPI>().RestorePlayerAccountData(device_id);
		while (!www.isDone)
		{
			yield return null;
		}
		
		if (www.error != null) 
		{
			Debug.Log(www.error);
		} else 
		{
			PlayerPrefs.SetInt("DirtStart", 1);		
			
			// The reply holds three brace-wrapped groups separated by '~' (ints, floats, strings),
			// each a comma list of key=value pairs. For example, {a=1,b=2}~{c=0.5}~{d=x} stores
			// ints a=1 and b=2, float c=0.5 and string d=x. Floats are parsed with the invariant
			// culture, so '.' is the decimal point.
			if(www.text != string.Empty && www.text != null) // transaction data
			{
				try
				{
					string[] dataStrText = www.text.Split('~');
					char[] delim = { '{', '}' };	
					string[] itemsInt = dataStrText[0].Trim(delim).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
					string[] itemsF = dataStrText[1].Trim(delim).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
					string[] itemsStr = dataStrText[2].Trim(delim).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

					for(int i = 0; i < itemsInt.Length; i++)
					{
						string[] valuePair = itemsInt[i].Split('=');
						VelnodexCloud.SetInt(valuePair[0].Trim(), int.Parse(valuePair[1].Trim()));					}
					for(int i = 0; i < itemsF.Length; i++)
					{
						string[] valuePair = itemsF[i].Split('=');
						VelnodexCloud.SetFloat(valuePair[0].Trim(), float.Parse(valuePair[1].Trim(), System.Globalization.CultureInfo.InvariantCulture));
					}
					for(int i = 0; i < itemsStr.Length; i++)
					{
						string[] valuePair = itemsStr[i].Split('=');
						VelnodexCloud.SetString(valuePair[0].Trim(), valuePair[1].Trim());
					}
				} catch
				{				
					Debug.Log("Failed to parse data from web");
				}

				// reload player data
				GlobalAds._LoadSettings ();
				GlobalGamePlay._LoadSettings ();
				GlobalPilotProfile._LoadSettings ();
				
				Debug.Log("************************************************************* BLANK Restore Success");
				
			}
		}
		// Reached on an error, an empty reply or success alike.
		Application.LoadLevel("MainUI");
	}
	
}
