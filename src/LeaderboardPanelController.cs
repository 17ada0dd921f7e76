/*
 * Submits the player's profile totals to a cloud leaderboard and fills a scroll panel with the
 * returned rows. Each public method gates its coroutine with a 60-second throttle kept in static
 * fields, so every instance shares the limit. The coroutines are started through BroadcastMessage,
 * which runs IEnumerator methods as coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardPanelController : MonoBehaviour {

	public GameObject leaderboardPanelItem_prefab;
	public GameObject leaderboardPanelDivider_prefab;
	public GameObject leaderboardContentPanel;

	private static float lastLoadDataTime = 0;
	private static float lastSubmitDataTime = 0;

	public void SubmitLeaderboardData() {

		// A zero stamp means nothing has been submitted yet. Example: a submit at 30 s blocks
		// further calls until Time.time passes 90 s.
		if(Time.time - lastSubmitDataTime > 60 || lastSubmitDataTime == 0) {
			BroadcastMessage("_SubmitLeaderboardData", SendMessageOptions.DontRequireReceiver);
		}

	}

	IEnumerator _SubmitLeaderboardData() {
		
		// The stamp is set first, so a run that finds no player ID still blocks retries for 60 s.
		lastSubmitDataTime = Time.time;
		GlobalPilotProfile.GetTotalStats();

		// Naval and friendly kills weigh 10. For example, 5 AA + 3 ground + 2 naval + 1 rescue -
		// (4 deaths + 1 friendly) = 29 - 14 = 15. A negative balance scores 0.
		int total_score = (int)Mathf.Max(GlobalPilotProfile.total_AA_kill + GlobalPilotProfile.total_GND_kill + GlobalPilotProfile.total_NVAL_kill * 10 + GlobalPilotProfile.total_rescue - (GlobalPilotProfile.total_death + GlobalPilotProfile.total_Friendly_kill * 10), 0);

		string playerID = GameCenterController.LoadPlayerID();

		if(playerID != null && playerID != string.Empty) {

			WWW www = FindObjectOfType<VelnodexCloudAPI>().LeaderboardAddData(
			playerID,
			string.Empty,
			GlobalPilotProfile.profileCallsign,
			GlobalPilotProfile.total_AA_kill,
			GlobalPilotProfile.total_GND_kill,
			GlobalPilotProfile.total_NVAL_kill,
			GlobalPilotProfile.total_death,
			GlobalPilotProfile.total_eject,
			GlobalPilotProfile.total_victory_point,
			GlobalPilotProfile.total_Friendly_kill,
			GlobalPilotProfile.total_rescue,
			total_score);

			// The request is only awaited; its reply and error are not read.
			while(!www.isDone) {
			
				yield return null;
			}
		}
	}

	public void LoadLeaderboardData() {
		
		if(Time.time - lastLoadDataTime > 60 || lastLoadDataTime == 0) {
			BroadcastMessage("_LoadLeaderboardData");
		}

	}
	
	IEnumerator _LoadLeaderboardData() {

		lastLoadDataTime = Time.time;

		// Destroy takes effect at the end of the frame, so childCount stays fixed and every old
		// row is removed by index.
		for (var i = 0; i < leaderboardContentPanel.transform.childCount; i++)
		{
			Destroy(leaderboardContentPanel.transform.GetChild(i).gameObject);
		}	
		
		string playerID = GameCenterController.LoadPlayerID();

		if(playerID == null || playerID == string.Empty) {
			SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, 
				"SORRY! You need to sign in GameCenter to view leaderboards."
			);
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject);
			yield break;
		}

		WWW www = FindObjectOfType<VelnodexCloudAPI>().LeaderboardListSinglePlayer(playerID);

		while(!www.isDone) {
			yield return null;
		}
		
		if(www.error != null) {
			Debug.Log(www.error);
		} else {

			// Rows are separated by '|' and fields by ','. Each row needs at least 13 fields, from
			// index 2 (callsign) to 12 (rank), or indexing throws. Fields 3 and 4 are summed into
			// one kill column.
			string[] lines = www.text.Split('|');
			
			for (int i = 0; i < lines.Length - 1; i ++)//since last line is empty, < array.Length -1
			{
				string[] items = lines[i].Split(',');
				if(items.Length > 0) {
					
					GameObject item = (GameObject)Instantiate(leaderboardPanelItem_prefab);
				
					item.transform.SetParent(leaderboardContentPanel.transform);
					item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					item.SetActive(true);

					LeaderboardPanelItemController itemController = item.GetComponent<LeaderboardPanelItemController>();

					itemController.textCallsign.text = items[2];
					itemController.textAir_GND_Kill.text = (int.Parse(items[3]) + int.Parse(items[4])).ToString();
					itemController.textNavalKill.text = items[5];
					itemController.textDeath.text = items[6];
					itemController.textBailout.text = items[7];
					itemController.textVictory.text = items[8];
					itemController.textFriendlyKill.text = items[9];
					itemController.textRescue.text = items[10];
					itemController.textTotalScore.text = items[11];
					itemController.textRank.text = items[12];

					// A divider goes after the first row only, which sets that row apart from the
					// rest.
					if(i == 0) {
						
						GameObject div = (GameObject)Instantiate(leaderboardPanelDivider_prefab);
						
						div.transform.SetParent(leaderboardContentPanel.transform);
						div.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						div.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Reply to the sign-in message box; it hides the whole leaderboard object.
	/// </summary>
	void MsgBoxOKButton_clicked() {
		
		gameObject.SetActive(false);
	}
}
