/*
 * Restores a player's saved settings from a cloud service into the local cloud store. The
 * coroutine waits for the request, parses the reply into int, float and string entries, rewrites
 * the store and reloads the global settings. It then saves the player ID, asks for a transaction
 * save and shows a success box; an empty reply or a parse failure broadcasts RestoreFailed.
 */
using UnityEngine;
using System.Collections;

public class GameCenterAutoDataRestore : MonoBehaviour
{
	public GameObject btnAutoRestoreData;
	public static bool autoRecoverData = true;

	void Start ()
	{
	
	}

	void SlowUpdate ()
	{
	}

	/// <summary>
	/// Fetches saved data for player_id and replaces every VelnodexCloud value with it.
	/// </summary>
	System.Collections.IEnumerator RestoreGameDataPlayerID (string player_id)
	{
		Debug.Log("************************************************************* BLANK DATA RESTORE RUNNING");
		WWW www = FindObjectOfType<VelnodexCloudAPI>().RestorePlayerAccountDataPlayerID (player_id);
		// Yielding null checks once per frame, so this must run as a coroutine through
		// StartCoroutine.
		while (!www.isDone) {
			yield return null;
		}
		if (www.error != null) {
			// A transport error is only logged: it broadcasts no RestoreFailed and shows no
			// message box.
			Debug.Log (www.error);	
		} else {
			if (www.text == string.Empty || www.text == null) {
				BroadcastMessage ("RestoreFailed");
			} else {
				try {
					// The store is cleared only after every entry has been parsed once.
					// Expected shape is ints, floats, then strings, separated by '~', each as
					// {key=value,...}. For example: {a=1}~{b=0.5}~{c=x}.
					string[] data_strings = www.text.Split ('~');
					char[] chartrim = {'{','}'};
					// Trim strips only the outer braces, and RemoveEmptyEntries makes {} yield no
					// entries; fewer than three '~' sections throws an exception that the catch
					// handles.
					string[] intData = data_strings[0].Trim(chartrim).Split (new char[] {','}, System.StringSplitOptions.RemoveEmptyEntries);
					string[] floatData = data_strings[1].Trim(chartrim).Split (new char[] {','}, System.StringSplitOptions.RemoveEmptyEntries);
					string[] stringData = data_strings[2].Trim(chartrim).Split (new char[] {','}, System.StringSplitOptions.RemoveEmptyEntries);
					// An entry with no '=' throws on index [1]; the parsed values are discarded.
					foreach (string s in intData) int.Parse (s.Split ('=') [1].Trim ());
					foreach (string s in floatData) float.Parse (s.Split ('=') [1].Trim (), System.Globalization.CultureInfo.InvariantCulture);
					foreach (string s in stringData) s.Split ('=') [1].Trim ();
					VelnodexCloud.DeleteAll ();
					
					for (int i=0;i<intData.Length;i++) {
						string[] entry = intData [i].Split ('=');
						// Any text after a second '=' is dropped, so {a=1=2} stores a as 1.
						VelnodexCloud.SetInt (entry [0].Trim (), int.Parse (entry [1].Trim ()));
					}
					
					for (int i=0;i<floatData.Length;i++) {
						string[] entry = floatData [i].Split ('=');
						// InvariantCulture keeps '.' as the decimal point, so 0.5 parses the same
						// under any device locale.
						VelnodexCloud.SetFloat (entry [0].Trim (), float.Parse (entry [1].Trim (), System.Globalization.CultureInfo.InvariantCulture));
					}
					
					for (int i=0;i<stringData.Length;i++) {
						string[] entry = stringData [i].Split ('=');
						VelnodexCloud.SetString (entry [0].Trim (), entry [1].Trim ());
					}

					// Reloads the globals from the rewritten store so the running game sees the
					// restored values.
					GlobalAds._LoadSettings ();
					GlobalGamePlay._LoadSettings ();
					GlobalPilotProfile._LoadSettings ();
					GameCenterController.SavePlayerID (GameCenterController.playerID);
					SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData , "Save after restore", SendMessageOptions.DontRequireReceiver);

					SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
					SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Data restored successfully.");
					SendMessageUpwards (MessageBoxCaller.MessageBoxOK, gameObject);
				} catch {
					BroadcastMessage ("RestoreFailed");
				}
			}
		}
	}
}
