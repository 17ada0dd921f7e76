/*
 * Keeps the game-center player ID in PlayerPrefs and forwards sign-in, achievement and leaderboard
 * requests to child components by broadcast message. About 5 seconds after Start, it asks for a
 * cloud save once at least 4 days have passed since the last one. ReportAllScores gathers session
 * stats into a table keyed by the same stat names that the leaderboards array uses.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameCenterController : MonoBehaviour
{
	public static bool isSignedIn = false;
	public static string
		playerID;

	/// <summary>
	/// Entries alternate stat key and leaderboard ID, so each even index is a key and the following
	/// odd index is its ID.
	/// </summary>
	public static string[] leaderboards = new string[]{
		"total_air_kill", "LEADERBOARD_ID_AIR_KILL",
		"total_gnd_kill", "LEADERBOARD_ID_GND_KILL",
		"total_friendly_kill", "LEADERBOARD_ID_FRIENDLY_KILL",
		"total_victory", "LEADERBOARD_ID_VICTORY",
		"total_death", "LEADERBOARD_ID_DEATH",
		"total_bailout", "LEADERBOARD_ID_BAILOUT"
	};

	public static bool firstTimeShowLeaderBoards = true;
	

	public GameCenterController ()
	{
	}
	

	void Awake ()
	{
		LoadPlayerID();

	}

	void Start(){

		Invoke("LateStart",5f);
	}
	
	void LateStart(){
		int syncIntervalInDays = 0;

		String keyName = "last_save_time";
		if(PlayerPrefs.HasKey(keyName)==true){
			// The day-of-year gap wraps by 366 so a new year stays positive: saved 364 and today 3
			// give (3-364+366)%366 = 5.
			syncIntervalInDays = (DateTime.UtcNow.DayOfYear - PlayerPrefs.GetInt(keyName) + 366) % 366;
		}else{
			// The first run only records today and requests no save.
			PlayerPrefs.SetInt(keyName, DateTime.UtcNow.DayOfYear);
		}
		Debug.Log("============================================================");
		Debug.Log(DateTime.UtcNow.DayOfYear);
		Debug.Log(syncIntervalInDays);
		if(syncIntervalInDays>=4){
			SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData , "START SAVE GAME", SendMessageOptions.DontRequireReceiver);
			// The saved day resets only when a save is requested, so the gap grows until then.
			PlayerPrefs.SetInt(keyName, DateTime.UtcNow.DayOfYear);
		}
	}

	public static void SavePlayerID (string _playerID)
	{
		playerID = _playerID;
		PlayerPrefs.SetString ("GCPlayerID", playerID);
	}

	public static string LoadPlayerID ()
	{
		playerID = PlayerPrefs.GetString ("GCPlayerID");
		return playerID;
	}

	public void showAchievements ()
	{
		BroadcastMessage ("_showAchievements");
	}

	public void showLeaderboards ()
	{
		if (firstTimeShowLeaderBoards) {
			firstTimeShowLeaderBoards = false;
		}
		BroadcastMessage ("_showLeaderboards");
	}

	public void SignIn ()
	{
		BroadcastMessage ("_signIn");
	}

	public void SignOut ()
	{
		BroadcastMessage ("_signOut");
	}

	public static void ReportAllScores (bool victory)
	{
		Hashtable game_data = new Hashtable();
		
		game_data ["total_air_kill"]=GlobalGameSession.my_Air_kills;
		game_data ["total_gnd_kill"]=GlobalGameSession.my_Ground_kills;
		game_data ["total_friendly_kill"] = GlobalGameSession.my_FriendlyKills;
		if (victory)
			game_data ["total_victory"] = 1;
		else
			game_data ["total_victory"] = 0;
		game_data ["total_death"] = GlobalGameSession.my_Death;
		game_data ["total_bailout"] = GlobalGameSession.my_Eject;
		
	}

}
