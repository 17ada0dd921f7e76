using UnityEngine;

/// <summary>
/// Static settings shared by every scene; nothing here resets them between scenes.
/// </summary>
public class Global : MonoBehaviour {
	
	public static GlobalDist.GameTitle gameTitle;

	public enum GameMode{
		FREE,
		FULL,
		DEV
	}
	public static GameMode gameMode;

	public enum OnlineMode{
		Survival, Unlimited
	}
	public static OnlineMode onlineMode;

	// "MainMenu...". Scene goes back to MainMenu if the player loses
	public static string PreviousSceneName;
	public static string SelectedMissionPrefabName;
	public static string TakeoffLocation;
	
	public static string PlayerAircraftType; public static string PlayerAircraftName;//It can be also "Random", then multiplayer server/client will get the random result
	public static int PlayerAircraftTierLevel; //inherit from PlayerAircraftType on MainMenu scene's plAircraftSelector

	public static string TerrainPrefabName;


	public static int ViewingAircraftIndex=0;

	public static string maxPlayerPerRoomSelector=string.Empty;
	public static string gameDifficultySelector=string.Empty;
	
	public static string[] available_aircraft_list;
	public static string[] available_location_list;
	public static string[] available_location_list_for_fighters;
	public static string[] available_location_list_for_props;
	public static string[] available_location_list_for_helis;
	public static string[] available_location_list_for_bombers;
	public static string[] available_location_list_for_heavys;
	
	public static int loadoutConfigID;
	
	public static int playerSide;
	
	public static string gameVersion;
	public static string composeGameVersion(){
		// gameVersion needs at least three characters; "1.25" gives "1.2".
		string versionBase=gameVersion.Substring(0,3);
		string difficultyAdj=gameDifficultySelector;	//This has to match the selector
		if(gameDifficultySelector=="Easy")	//no terrain in easy mode
			versionBase=gameTitle+"_"+versionBase+"_"+GlobalNetwork.NetworkCode.ToLower()+"_"+onlineMode+"_"+difficultyAdj;
		else
			versionBase=gameTitle+"_"+versionBase+"_"+GlobalNetwork.NetworkCode.ToLower()+"_"+onlineMode+"_"+TerrainPrefabName+"_"+difficultyAdj;
		// Survival Hard on terrain X gives "VIETNAM_1.2_pub_mode_Survival_X_Hard". Any part that
		// differs gives a different string.
		return versionBase;
	}
	
	public static int gameBundleVersionCode;
	
	
	public static void tailCamMountDelayMode(bool mode){
		
	}
	
	//WEAPON parameter-------
	public static float bulletVelocity=820.0f;
	/* Missile Overhaul */
	public static float maxHeatSeekLockAngle=120.0f;
	
	/* Evasion */
	public static float SemiActiveRadarMissileMalRatio=20.0f;
	
	/* Radar Persistence */
	public static float radarTerrainInterferenceDist=200;
	
    /* Start spawn */
    public static float spawnGraceDamageTime = 5.0f;
	
    public static bool playOnlineMode; //This will be true for both casual and multiplayer game modes
}
