using System;
using UnityEngine;

public class VelnodexCloudAPI : MonoBehaviour 
{
    /// <summary>
    /// Used as the prefix of the key that GetVersionCode asks for, giving "WW2_WOD_VersionCode".
    /// </summary>
    public static string GeneralInfoName = "WW2_WOD";
	
	/// <summary>
	/// Every request appends its script name directly onto this value, so it needs its trailing
	/// slash.
	/// </summary>
	public static string URL = "https://api.game-data.example/";
	
	public UnityEngine.WWW CheckCallsign(string callsign)
	{
		// EscapeUriString percent-encodes spaces and non-ASCII characters in the callsign but
		// leaves '&', '=' and '?' as they are; DeviceRegister instead escapes each value with
		// EscapeDataString.
		WWW www = new WWW(Uri.EscapeUriString(URL + "DeviceCallsignCheck.php?callsign=" + callsign));
        return www;    
	}

	public UnityEngine.WWW DeviceRegister(string callsign, string email, string password)
	{
		// Only the base path and the StringEnc-encoded device ID go through EscapeUriString.
		// Callsign, email and password are each escaped with EscapeDataString, so reserved
		// characters in them arrive as data.
		WWW www = new WWW(Uri.EscapeUriString(URL + "DeviceRegister.php?deviceID=" + GlobalSecurity.StringEnc(SystemInfo.deviceUniqueIdentifier)) + "&callsign=" + Uri.EscapeDataString(callsign) + "&email=" + Uri.EscapeDataString(email) + "&password=" + Uri.EscapeDataString(password));
        return www;    
	}
	
	public UnityEngine.WWW DeviceRestore(string email, string password)
	{
		// Email and password are joined with no separator and encoded together into a single id
		// value.
		string enc = GlobalSecurity.StringEnc(email+password);
		WWW www = new WWW(Uri.EscapeUriString(URL + "DeviceRestore.php?&id=" + enc));
        return www;    
	}
	
	public UnityEngine.WWW ServerTime()
	{
		WWW www = new WWW(Uri.EscapeUriString(URL + "Time.php"));
        return www;    
	}
	
		
	public UnityEngine.WWW ClaimPromoCode(string code)
	{
		WWW www = new WWW(Uri.EscapeUriString(URL + "PromoCodeClaim.php?code="+code));
        return www;  
	}
	
	public UnityEngine.WWW GetVersionCode()
	{
		WWW www = new WWW(Uri.EscapeUriString(URL + "GetGeneralInfo.php?key=" + GeneralInfoName +"_VersionCode"));
        return www;  		
	}

	public UnityEngine.WWW SetKeyValueData(string id,string value, string type)
	{
		// All three values are inserted as they are and escaped only as part of the whole URL.
		WWW www = new WWW(Uri.EscapeUriString(URL + "KeyValueSet.php?id="+id+"&value="+value+"&type="+type));
        return www;  		
	}
	
	public UnityEngine.WWW GetKeyValueData(string id)
	{
		WWW www = new WWW(Uri.EscapeUriString(URL + "KeyValueGet.php?id="+id));
        return www;  		
	}

	public UnityEngine.WWW SaveTransactionData(string callsign, string info)
	{
        Debug.Log("++++++++++++++++++++ SAVING GAME DATA WEB ++++++++++++++++++++++++++++");

        if (VelnodexCloud.HasKey("disableAds")) VelnodexCloud.GetInt("disableAds");
        if (VelnodexCloud.HasKey("flagFraudDetect")) VelnodexCloud.GetFloat("flagFraudDetect");
        if (VelnodexCloud.HasKey("GameReviewed")) VelnodexCloud.GetString("GameReviewed");
        if (VelnodexCloud.HasKey("LikedFB")) VelnodexCloud.GetFloat("LikedFB");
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

        // Escaping alternates by segment. The base path and callsign, and then the gold, xp,
        // limit, version and device fields, go through EscapeUriString. The info text and the
        // string, float and int tables serialized with ToStringFull go through EscapeDataString.
        // The gold and xp fields carry the player's gold and silver medal counts.
        WWW www = new WWW(Uri.EscapeUriString(URL + "SaveTransactionData.php?playerID=" + GameCenterController.LoadPlayerID() + "&callsign=" + callsign) + "&info=" + Uri.EscapeDataString(info) + Uri.EscapeUriString("&gold=" + GlobalPilotProfile.player_goldMedal_amount.ToString() + "&xp=" + GlobalPilotProfile.player_silverMedal_amount.ToString() + "&limit=" + GlobalPilotProfile.player_gold_conversion_limit.ToString() + "&version=" + Global.gameVersion + "&device="+SystemInfo.deviceModel + "&deviceid="+GlobalSecurity.DeviceID()) + "&data_string=" + Uri.EscapeDataString(VelnodexCloudDataSaveRestoreManager.dataTable_String.ToStringFull()) + "&data_float=" + Uri.EscapeDataString(VelnodexCloudDataSaveRestoreManager.dataTable_Float.ToStringFull()) + "&data_int=" + Uri.EscapeDataString(VelnodexCloudDataSaveRestoreManager.dataTable_Int.ToStringFull()));
        return www;    
	}
    
    public UnityEngine.WWW SaveTransactionDataShort(string callsign, string info)
    {
        // Sends the same player, profile and device fields as SaveTransactionData but without the
        // three data tables, and here info is escaped only as part of the whole URL.
        WWW www = new WWW(Uri.EscapeUriString(URL + "SaveTransactionDataShort.php?playerID=" + GameCenterController.LoadPlayerID() + "&callsign=" + callsign + "&info=" + info + "&gold=" + GlobalPilotProfile.player_goldMedal_amount.ToString() + "&xp=" + GlobalPilotProfile.player_silverMedal_amount.ToString() + "&limit=" + GlobalPilotProfile.player_gold_conversion_limit.ToString() + "&version=" + Global.gameVersion + "&device=" + SystemInfo.deviceModel + "&deviceid=" + GlobalSecurity.DeviceID()));
        return www;
    }

    public UnityEngine.WWW FraudReport(string callsign, string info)
    {
        // Sends the same profile and device fields as the short save, keyed by callsign with no
        // player ID.
        WWW www = new WWW(Uri.EscapeUriString(URL + "FraudReport.php?callsign=" + callsign + "&info=" + info + "&gold=" + GlobalPilotProfile.player_goldMedal_amount.ToString() + "&xp=" + GlobalPilotProfile.player_silverMedal_amount.ToString() + "&limit=" + GlobalPilotProfile.player_gold_conversion_limit.ToString() + "&version=" + Global.gameVersion + "&device=" + SystemInfo.deviceModel + "&deviceid=" + GlobalSecurity.DeviceID()));
        return www;
    }
        
    public UnityEngine.WWW FraudCheck()
    {
        // Keyed only by the device ID from GlobalSecurity; VIPCheck below asks in the same way.
        WWW www = new WWW(Uri.EscapeUriString(URL + "FraudCheck.php?deviceid=" + GlobalSecurity.DeviceID()));
        return www;
    }
    
    public UnityEngine.WWW VIPCheck()
    {
        WWW www = new WWW(Uri.EscapeUriString(URL + "VIPCheck.php?deviceid=" + GlobalSecurity.DeviceID()));
        return www;
    }
    
    
	
    
    public UnityEngine.WWW RegisterCallsign(string callsign)
    {
        WWW www = new WWW(Uri.EscapeUriString(URL + "RegisterCallsign.php?callsign="+callsign));
        return www;    
    }

    public UnityEngine.WWW ChangeCallsign(string old_callsign, string new_callsign)
    {
        WWW www = new WWW(Uri.EscapeUriString(URL + "ChangeCallsign.php?old_callsign="+old_callsign+"&new_callsign=" + new_callsign));
        return www;
    }

    public UnityEngine.WWW RestorePlayerAccountData1(string restoreCode)
    {
        // VelnodexCloudDataSaveRestoreManager.RestoreGameData calls this with the device ID as the
        // restore code and reads the reply as '~'-separated data blocks.
        WWW www = new WWW(Uri.EscapeUriString(URL + "RestorePlayerAccountData1.php?restore_code=" + restoreCode));
        return www;
    }
	
    public UnityEngine.WWW RestorePlayerAccountData(string device_id)
    {
        WWW www = new WWW(Uri.EscapeUriString(URL + "RestorePlayerAccountData.php?device_id=" + device_id));
        return www;
    }

    public UnityEngine.WWW RestorePlayerAccountDataPlayerID(string player_id)
    {
        WWW www = new WWW(Uri.EscapeUriString(URL + "RestorePlayerAccountDataPlayerID.php?player_id=" + player_id));
        return www;
    }

    public UnityEngine.WWW AccountEmailCheck(string email)
    {
        WWW www = new WWW(Uri.EscapeUriString(URL + "AccountEmailCheck.php?email="+email));
        return www;
    }

    public UnityEngine.WWW LeaderboardListSinglePlayer(string player_id)
    {
        // Logs the exact URL before requesting it; the string is built twice from identical parts.
        Debug.Log(Uri.EscapeUriString(URL + "LeaderboardSinglePlayer.php?playerID=" + player_id));
        WWW www = new WWW(Uri.EscapeUriString(URL + "LeaderboardSinglePlayer.php?playerID=" + player_id));
        return www;
    }

    public UnityEngine.WWW LeaderboardAddData(string player_id, string team_id, string callsign, int airkill, int groundkill, int navalkill, int death, int bailout, int victory, int friendly_kill,int rescue, int score)
    {
        // Each count is converted with ToString, and friendly_kill is sent under the parameter
        // name friendly. The logged URL is built from the same parts as the request.
        Debug.Log(Uri.EscapeUriString(URL + "LeaderboardAddData.php?playerID=" + player_id + "&teamID=" + team_id + "&callsign=" + callsign + "&airkill=" + airkill.ToString() + "&groundkill=" + groundkill.ToString() + "&navalkill=" + navalkill.ToString() + "&death=" + death.ToString() + "&bailout=" + bailout.ToString() + "&victory=" + victory.ToString() + "&friendly=" + friendly_kill.ToString() + "&rescue=" + rescue.ToString() + "&score=" + score.ToString()));
        WWW www = new WWW(Uri.EscapeUriString(URL + "LeaderboardAddData.php?playerID=" + player_id + "&teamID=" + team_id + "&callsign=" + callsign + "&airkill=" + airkill.ToString() + "&groundkill=" + groundkill.ToString() + "&navalkill=" + navalkill.ToString() + "&death=" + death.ToString() + "&bailout=" + bailout.ToString() + "&victory=" + victory.ToString() + "&friendly=" + friendly_kill.ToString() + "&rescue=" + rescue.ToString() + "&score=" + score.ToString()));
        return www;
    }



}
