/*
 * Keeps game data in step with the account service, using a session token held in access_token.
 * With auto-save on, SlowUpdate hashes VelnodexCloudDataSaveRestoreManager's three tables every
 * two seconds and broadcasts SaveData when the hash changes. SaveData sends AccountSaveData with
 * the token and records in the WODSaveDataSucceed preference whether the server echoed the token
 * back. LoadData reads that flag: after a failed save it keeps the local store. Otherwise it
 * fetches the account data, merges its int, float and string blocks into the VelnodexCloud store
 * and reloads the global settings; both paths then open MainUI.
 */
using System;
using System.Collections;
using UnityEngine;

public class VelnodexCloudDataStorageManager : MonoBehaviour
{
    /// <summary>
    /// Session token for the account service. SaveData and LoadData send it, SaveData compares the
    /// reply against it, and SignOut sets it to null.
    /// </summary>
    public static string access_token;

    public static Hashtable dataTable_String;
	public static Hashtable dataTable_Float;
	public static Hashtable dataTable_Int;
	
	
	/// <summary>
	/// When true, Start schedules SlowUpdate every two seconds after a two-second delay; when
	/// false, nothing in this class saves on its own.
	/// </summary>
	public bool enableAutoSave = false;
	
	/// <summary>
	/// Hash from the previous tick. Because it starts empty, the first tick always differs and
	/// triggers one save about two seconds after start.
	/// </summary>
	string prev_checksum = string.Empty;
	void Awake()
	{
		dataTable_String = new Hashtable();
		dataTable_Float = new Hashtable();
		dataTable_Int = new Hashtable();
	}

	void Start()
    {        
        if (enableAutoSave == true) InvokeRepeating("SlowUpdate", 2.0f, 2.0f);
	}
	
	void SlowUpdate()
	{
		
		// Hashes the tables of VelnodexCloudDataSaveRestoreManager, not this class's own, so that
		// manager's Awake must already have created them. The parts are joined in the order
		// string, int, float.
		string newchecksum = GlobalSecurity.Md5Sum(VelnodexCloudDataSaveRestoreManager.dataTable_String.ToStringFull() 
				+ VelnodexCloudDataSaveRestoreManager.dataTable_Int.ToStringFull() 
				+ VelnodexCloudDataSaveRestoreManager.dataTable_Float.ToStringFull() );
		
		if (newchecksum != prev_checksum)
		{
			// Sends SaveData to this object and its children only when the data changed since the
			// last tick; unchanged tables on consecutive ticks give equal hashes and no request.
			BroadcastMessage("SaveData");
		}
		
		prev_checksum = newchecksum;
	}
	
	
      // ***************************************************************************
      // ************************ Save Game Data **************************************
      // ***************************************************************************
	

	IEnumerator SaveData()
    {
        Debug.Log("++++++++++++++++++++ WOD SAVE GAME DATA TO CLOUD ++++++++++++++++++++++++++++");


        if (VelnodexCloud.HasKey("disableAds")) VelnodexCloud.GetInt("disableAds");
        if (VelnodexCloud.HasKey("AccountLinked")) VelnodexCloud.GetFloat("AccountLinked");




        if (VelnodexCloud.HasKey("WelcomeTutorialFinished")) VelnodexCloud.GetInt("WelcomeTutorialFinished");


        for (int i = 0; i < AircraftLockUnlock.aircraftList.Length; i++)
        {
            string key = string.Empty;

            key = AircraftLockUnlock.aircraftList[i];
            if (VelnodexCloud.HasKey(key)) VelnodexCloud.GetInt(key);

            key = AircraftLockUnlock.aircraftList[i] + "loadout_save";
            if (VelnodexCloud.HasKey(key)) VelnodexCloud.GetInt(key);

            key = AircraftLockUnlock.aircraftList[i] + "_purchased";
            if (VelnodexCloud.HasKey(key)) VelnodexCloud.GetInt(key);


            key = AircraftLockUnlock.aircraftList[i] + "_" + UpgradeList.UpgradeType.Engine.ToString();
            if (VelnodexCloud.HasKey(key)) VelnodexCloud.GetInt(key);

            key = AircraftLockUnlock.aircraftList[i] + "_" + UpgradeList.UpgradeType.Misc.ToString();
            if (VelnodexCloud.HasKey(key)) VelnodexCloud.GetInt(key);

            key = AircraftLockUnlock.aircraftList[i] + "_" + UpgradeList.UpgradeType.Weapon.ToString();
            if (VelnodexCloud.HasKey(key)) VelnodexCloud.GetInt(key);

        }


        // Starts the save with the current token and polls once per frame until it completes.
        WWW www = new WODAccountWWW().AccountSaveData(access_token);

        while (!www.isDone) yield return null;


        if (www.error != null)
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Failed to save game data!\n" + www.error);
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);

            // A stored 0 makes the next LoadData skip the cloud and keep the local data.
            PlayerPrefs.SetInt("WODSaveDataSucceed", 0);
        }
        else
        {
            if ((www.text == string.Empty) || (www.text == null))
            {
                PlayerPrefs.SetInt("WODSaveDataSucceed", 0);
                // An empty reply is treated as an invalid session. Outside debug builds the player
                // is signed out; in debug builds only the flag is cleared.
                if (!Debug.isDebugBuild)
                {
                    SignOut();
                }
            }
            else
            {
                // The server echoes the token on success; any other text counts as a failure and
                // is shown to the player.
                if (www.text == access_token)
                {
                    PlayerPrefs.SetInt("WODSaveDataSucceed", 1);
                    Debug.Log("Save successfully!");
                }
                else
                {
                    PlayerPrefs.SetInt("WODSaveDataSucceed", 0);
                    Debug.Log("Save failed!");

                    // In case of failure to save game data, display error message
                    SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Failed to save game data!\n" + www.text);
                    SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
                }

            }

        }
    }
	
	public void SignOut()
	{

            // initialize to empty, to trigger to next login process
            access_token = null;

            // MessageBoxOK receives this gameObject, and MsgBoxOKButton_clicked here loads
            // IntroScene.
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Your account has been signed out!");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOK,gameObject);

	}


	void MsgBoxOKButton_clicked()
	{
        Application.LoadLevel("IntroScene");
    }
	
	IEnumerator LoadData()
    {
        // A missing flag counts as success, so only a recorded failed save skips the cloud. In
        // that case the settings load from the local store unchanged.
        if (PlayerPrefs.HasKey("WODSaveDataSucceed") && PlayerPrefs.GetInt("WODSaveDataSucceed") == 0)
        {
            GlobalAds._LoadSettings();
            GlobalGamePlay._LoadSettings();
            GlobalPilotProfile._LoadSettings();

            Application.LoadLevel("MainUI");
            yield break;
        }
        else
        {
            Debug.Log("++++++++++++++++++++ WOD LOAD GAME DATA FROM CLOUD ++++++++++++++++++++++++++++");

            // Polls once per frame until the load completes; on error a message box is shown and
            // the scene does not change.
            WWW www = new WODAccountWWW().AccountLoadData(access_token);

            while (!www.isDone) yield return null;

            if (www.error != null)
            {
                SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Failed to load game data!\n" + www.error);
                SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);

                Debug.Log(www.error);
            }
            else
            {
                // An empty reply means there is no cloud data, and MainUI opens without reloading
                // the global settings.
                if ((www.text == string.Empty) || (www.text == null))
                {

                    Application.LoadLevel("MainUI");

                }
                else
                {
                    string[] data = www.text.Split('~');

                    // At least the int, float and string blocks are needed; for example,
                    // "{a=1}~{}~{}" splits into three.
                    if (data.Length < 3)
                    {
                        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Failed to load game data!\n" + www.text);
                        SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
                        yield break;
                    }

                    char[] trim_key = { '{', '}' };

                    // Each block is trimmed of its braces and split on commas, and each pair is
                    // written straight into the store. Keys from the reply override local ones,
                    // while local keys absent from the reply stay, since nothing is cleared first.
                    if (data[0].Length > 0)
                    {
                        string[] restoreInt = data[0].Trim(trim_key).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int r = 0; r < restoreInt.Length; r++)
                        {
                            string[] kv = restoreInt[r].Split('=');
                            VelnodexCloud.SetInt(kv[0].Trim(), int.Parse(kv[1].Trim()));
                        }
                    }
                    if (data[1].Length > 0)
                    {
                        string[] restoreFloat = data[1].Trim(trim_key).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int r = 0; r < restoreFloat.Length; r++)
                        {
                            string[] kv = restoreFloat[r].Split('=');
                            // Invariant culture makes the decimal point parse the same on every
                            // device locale.
                            VelnodexCloud.SetFloat(kv[0].Trim(), float.Parse(kv[1].Trim(), System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                    if (data[2].Length > 0)
                    {
                        string[] restoreString = data[2].Trim(trim_key).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int r = 0; r < restoreString.Length; r++)
                        {
                            string[] kv = restoreString[r].Split('=');
                            VelnodexCloud.SetString(kv[0].Trim(), kv[1].Trim());
                        }
                    }

                    // The global settings reload only after all three blocks are written, so they
                    // see the merged values.
                    GlobalAds._LoadSettings();
                    GlobalGamePlay._LoadSettings();
                    GlobalPilotProfile._LoadSettings();

                    Application.LoadLevel("MainUI");

                }

            }
        }

	}

}
