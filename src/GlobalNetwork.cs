/*
 * Holds static network and room settings shared across scenes. SaveSettings stores eight
 * room-option flags in PlayerPrefs as 1 or 0. LoadSettings reads the same eight back or falls back
 * to LoadDefault. The remaining flags are neither saved nor loaded here.
 */
using UnityEngine;

public class GlobalNetwork : MonoBehaviour{
	
	public static int sendRate=10;
	
	public static int sendRateOnSerialize=5;
	
	public static int ReSpawnAllow=8;
	
	/// <summary>
	/// Survival rooms hold between one and eight players.
	/// </summary>
	public static int MaxPlayersPerRoom_survival=8;
	public static int MinPlayersPerRoom_survival=1;
	
	public static int SURVIVAL_room_waiting_time=60;
	

	
//Network code
	public static string NetworkCode="pub_Mode";
	
//Optional room option
	public static bool isPublicSelected=true;
	public static bool isPrivateGame;
	public static bool isAllowCollisions;
	public static bool isAllowFriendlyFires;
	public static bool isUnlimitedFuel;
	public static bool isUnlimitedAmmo;
	public static bool isUnlimitedCannon;
	public static bool isNoDamage;
	/// <summary>
	/// GameSideInitial destroys objects that opt in once this is set.
	/// </summary>
	public static bool isNoHUD;
	
	/// <summary>
	/// This flag and the ones below it are not written by SaveSettings.
	/// </summary>
	public static bool isNoBlackOut;
	public static bool isNoTargetView;
	
	public static bool isNoOutsideView;
	public static bool isNoDamageIndicator;
	public static bool isNoFuelDisplay;
	
	public static void SaveSettings(){
		// Each flag is written explicitly as 1 or 0, so a later save replaces a stored true with
		// false.
		if(isAllowCollisions)PlayerPrefs.SetInt("isAllowCollisions",1);else PlayerPrefs.SetInt("isAllowCollisions",0);
		if(isAllowFriendlyFires)PlayerPrefs.SetInt("isAllowFriendlyFires",1);else PlayerPrefs.SetInt("isAllowFriendlyFires",0);
		if(isUnlimitedFuel)PlayerPrefs.SetInt("isUnlimitedFuel",1);else PlayerPrefs.SetInt("isUnlimitedFuel",0);
		if(isUnlimitedAmmo)PlayerPrefs.SetInt("isUnlimitedAmmo",1);else PlayerPrefs.SetInt("isUnlimitedAmmo",0);
		if(isUnlimitedCannon)PlayerPrefs.SetInt("isUnlimitedCannon",1);else PlayerPrefs.SetInt("isUnlimitedCannon",0);
		if(isNoDamage)PlayerPrefs.SetInt("isNoDamage",1);else PlayerPrefs.SetInt("isNoDamage",0);
		if(isNoHUD)PlayerPrefs.SetInt("isNoHUD",1);else PlayerPrefs.SetInt("isNoHUD",0);
		if(isPublicSelected)PlayerPrefs.SetInt("isPublicSelected",1);else PlayerPrefs.SetInt("isPublicSelected",0);
	}
	
	public static void LoadSettings(){
		if(PlayerPrefs.HasKey("MaxPlayersPerRoom")){	//you don't have to worry about all of keys, since the save always get done all at once.
			// A stored flag counts as true only when its int is exactly 1; a missing key reads as
			// 0, which gives false.
			if(PlayerPrefs.GetInt("isAllowCollisions")==1)isAllowCollisions=true;else isAllowCollisions=false;
			if(PlayerPrefs.GetInt("isAllowFriendlyFires")==1)isAllowFriendlyFires=true;else isAllowFriendlyFires=false;
			if(PlayerPrefs.GetInt("isUnlimitedFuel")==1)isUnlimitedFuel=true;else isUnlimitedFuel=false;
			if(PlayerPrefs.GetInt("isUnlimitedAmmo")==1)isUnlimitedAmmo=true;else isUnlimitedAmmo=false;
			if(PlayerPrefs.GetInt("isUnlimitedCannon")==1)isUnlimitedCannon=true;else isUnlimitedCannon=false;
			if(PlayerPrefs.GetInt("isNoDamage")==1)isNoDamage=true;else isNoDamage=false;
			if(PlayerPrefs.GetInt("isNoHUD")==1)isNoHUD=true;else isNoHUD=false;
			if(PlayerPrefs.GetInt("isPublicSelected")==1)isPublicSelected=true;else isPublicSelected=false;
		}else{
			LoadDefault();
		}
	}
	
	/// <summary>
	/// Defaults allow collisions and friendly fire and select a public room, with every other
	/// persisted flag off.
	/// </summary>
	public static void LoadDefault(){
		isAllowCollisions=true;
		isAllowFriendlyFires=true;
		isUnlimitedFuel=false;
		isUnlimitedAmmo=false;
		isUnlimitedCannon=false;
		isNoDamage=false;
		isNoHUD=false;
		isPublicSelected=true;
	}
	
}
