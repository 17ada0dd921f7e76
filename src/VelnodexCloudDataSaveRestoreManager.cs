/*
 * Restores a player's saved data from the web service. A button broadcasts RestoreGameData with
 * the device ID. The coroutine fetches the account data and parses three '~'-separated blocks of
 * key=value pairs into ints, floats and strings. It then replaces the whole VelnodexCloud store
 * with them, or hands off to RestoreGameDataPlayerID when the reply is empty and a player ID is
 * known. On success it reloads the global settings classes, saves the player ID, requests a
 * transaction save and shows a message box. The static tables created in Awake are the ones
 * VelnodexCloudAPI and VelnodexCloudDataStorageManager serialize.
 */
using System;
using System.Collections;
using Ionic.Zlib;
using UnityEngine;

public class VelnodexCloudDataSaveRestoreManager : MonoBehaviour 
{
	/// <summary>
	/// These shared tables are serialized by VelnodexCloudAPI.SaveTransactionData and hashed by
	/// VelnodexCloudDataStorageManager. They stay null until an instance's Awake runs, and each
	/// Awake replaces them with new empty tables.
	/// </summary>
	public static System.Collections.Hashtable dataTable_String = null;
	public static System.Collections.Hashtable dataTable_Float = null;
	public static System.Collections.Hashtable dataTable_Int = null;


	/// <summary>
	/// Set only after a reply has parsed completely, just before the store is replaced.
	/// </summary>
	public static bool didRestoreFromVelnodexCloud = false;
	public static bool didFreshStarted = false;
	
	void Awake()
	{
		dataTable_String = new System.Collections.Hashtable();
		dataTable_Float = new System.Collections.Hashtable();
		dataTable_Int = new System.Collections.Hashtable();
		
	}

	
	// ***************************************************************************
	// ************************ Get Game Data **************************************
	// ***************************************************************************
	
	public void btnAutoRestore_click()
	{
		// The device ID serves as the restore code, and BroadcastMessage reaches this object and
		// its children.
		BroadcastMessage("RestoreGameData",GlobalSecurity.DeviceID());
	}
	
	void RestoreFailed()
	{
		Debug.Log("Restore Failed");
		
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Auto Data Restore Failed!\nPlease contact support using Contact Support button for more help.");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOK,base.gameObject);	
		
	}

	IEnumerator RestoreGameData(string restoreCode)
    {
        // Uses whichever VelnodexCloudAPI instance is found first; the loop below yields one frame
        // at a time until the request finishes.
        WWW www = GameObject.FindObjectOfType<VelnodexCloudAPI>().RestorePlayerAccountData1(restoreCode);

        while (!www.isDone) yield return null;

        if (www.error != null)
        {
            Debug.Log(www.error);
            RestoreFailed();
        }
        else
        {
            // An empty reply means no data for this code, so the player ID is tried when one is
            // known.
            if ((www.text == string.Empty) || (www.text == null))
            {
                // no data found for this device
                Debug.Log("No data restore");
                if ((GameCenterController.playerID != null) && (GameCenterController.playerID != string.Empty))
                {
                    BroadcastMessage("RestoreGameDataPlayerID",GameCenterController.LoadPlayerID());
                }
                else
                {
                    RestoreFailed();
                }

            }
            else
            {
                // A missing block, a pair without '=' or a number that fails to parse throws here
                // and ends in RestoreFailed.
                try
                {
                    // get game data success

                    string[] data = www.text.Split('~');

                    char[] trim_key = { '{', '}' };
                    // Example: "{coins=5,lvl=2}~{vol=0.5}~{name=Ace}" gives data[0] =
                    // "{coins=5,lvl=2}". Trimming the braces and splitting on commas gives
                    // "coins=5" and "lvl=2", and RemoveEmptyEntries drops the empty pieces from
                    // "{}" or a trailing comma.
                    string[] restoreInt = data[0].Trim(trim_key).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] restoreFloat = data[1].Trim(trim_key).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] restoreString = data[2].Trim(trim_key).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Everything is parsed into these temporary tables first, so a parse failure
                    // leaves the existing store untouched; DeleteAll runs only after all three
                    // blocks succeed.
                    Hashtable restoredInt = new Hashtable();
                    Hashtable restoredFloat = new Hashtable();
                    Hashtable restoredString = new Hashtable();


                    for (int r = 0; r < restoreInt.Length; r++)
                    {
                        string[] kv = restoreInt[r].Split('=');
                        // A repeated key keeps its last value, because the indexer overwrites.
                        restoredInt[kv[0].Trim()] = int.Parse(kv[1].Trim());
                    }

                    for (int r = 0; r < restoreFloat.Length; r++)
                    {
                        string[] kv = restoreFloat[r].Split('=');
                        // Invariant culture makes "0.5" parse the same on devices whose locale
                        // uses a decimal comma.
                        restoredFloat[kv[0].Trim()] = float.Parse(kv[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
                    }


                    for (int r = 0; r < restoreString.Length; r++)
                    {
                        string[] kv = restoreString[r].Split('=');
                        restoredString[kv[0].Trim()] = kv[1].Trim();
                    }


                    // Clearing first also removes local keys that the reply does not contain.
                    VelnodexCloud.DeleteAll();
                    didRestoreFromVelnodexCloud = true;
                    foreach (DictionaryEntry e in restoredInt) VelnodexCloud.SetInt((string)e.Key, (int)e.Value);
                    foreach (DictionaryEntry e in restoredFloat) VelnodexCloud.SetFloat((string)e.Key, (float)e.Value);
                    foreach (DictionaryEntry e in restoredString) VelnodexCloud.SetString((string)e.Key, (string)e.Value);

                    GlobalAds._LoadSettings();
                    GlobalGamePlay._LoadSettings();
                    GlobalPilotProfile._LoadSettings();

                    Debug.Log("Data restore done");


                    GameCenterController.SavePlayerID(GameCenterController.playerID);
                    // DontRequireReceiver keeps this send from raising an error when nothing above
                    // handles the save.
                    SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData, "Save after restore", SendMessageOptions.DontRequireReceiver);


                    SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
                    SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Data restored successfully.");
                    SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);

                }
                catch
                {
                    Debug.Log("Failed to parse data from web");
                    RestoreFailed();
                }

            }

        }
    }
	
	
	/// <summary>
	/// Both the failure and success message boxes pass this gameObject, and this handler reloads
	/// the currently loaded scene by name.
	/// </summary>
	void MsgBoxOKButton_clicked()
	{
		Application.LoadLevel (Application.loadedLevelName);
	}
	
}
