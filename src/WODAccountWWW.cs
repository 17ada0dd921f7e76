/*
 * Builds GET requests to account endpoints under URL. Each method escapes its arguments, appends
 * them as query parameters to a PHP script name, and returns the WWW object, which starts the
 * request when it is created, for the caller to wait on and read. Emails are lower-cased before
 * escaping, so lookups and sign-ins ignore case. AccountSaveData also uploads profile fields and
 * three data tables, along with a check value from GlobalSecurity.Sha256 computed over the token,
 * the tables and the shared secret.
 */
using System; 
using System.Net.Sockets; 
using System.Security; 
using System.Security.Cryptography; 
using System.Security.Cryptography.X509Certificates; 
 
using UnityEngine;

public class WODAccountWWW : MonoBehaviour
{
    public static string URL = "https://data.account-service.example/"; 
    public static string secret = "YOUR_SHARED_SECRET"; 

    private static string Escape(object value)
    {
        // Convert.ToString lets non-string values such as the integer gold amount be passed, and
        // EscapeDataString percent-encodes characters such as space and ampersand so values cannot
        // split the query. For example, "a b&c" becomes "a%20b%26c".
        return Uri.EscapeDataString(Convert.ToString(value));
    }

    public WWW AccountFindCallsign(string callsign)
    {
        return new WWW(URL + "AccountFindCallsign.php?callsign="+Escape(callsign.ToLower()));
    }
    public WWW AccountEmailCheck(string email)
    {
        return new WWW(URL + "AccountEmailCheck.php?email="+Escape(email.ToLower()));
    }

    public WWW AccountSignUp(string email, string password)
    {
        return new WWW(URL + "AccountSignUp.php?email="+Escape(email.ToLower())+"&password="+Escape(password));
    }

    public WWW AccountSignIn(string email, string password)
    {
        return new WWW(URL + "AccountSignIn.php?email="+Escape(email.ToLower())+"&password="+Escape(password));
    } 

    public WWW AccountSaveData(string access_token)
    {
        // The hash input joins the token, the string, float and int tables, and secret in that
        // order with no separators. These are the same table strings sent below, so changing the
        // order or the table text changes check.
        string check = GlobalSecurity.Sha256(access_token + VelnodexCloudDataSaveRestoreManager.dataTable_String.ToStringFull() + VelnodexCloudDataSaveRestoreManager.dataTable_Float.ToStringFull() + VelnodexCloudDataSaveRestoreManager.dataTable_Int.ToStringFull() + WODAccountWWW.secret);
        
        // The silver balance is sent under the name xp, and the gold conversion limit under limit.
        return new WWW(URL + "AccountSaveData.php?access_token=" + Escape(access_token) + 
                                                                           "&callsign=" + Escape(GlobalPilotProfile.profileCallsign) + 
                                                                           "&gold=" + Escape(GlobalPilotProfile.player_goldMedal_amount) + 
                                                                           "&xp=" + Escape(GlobalPilotProfile.player_silverMedal_amount) + 
                                                                           "&limit=" + Escape(GlobalPilotProfile.player_gold_conversion_limit) +
                                                                           "&version="+Escape(Global.gameVersion)+
                                                                           "&device="+Escape(SystemInfo.deviceModel)+
                                                                           "&deviceid="+Escape(GlobalSecurity.DeviceID())+ 
                                                                           "&data_string=" + Escape(VelnodexCloudDataSaveRestoreManager.dataTable_String.ToStringFull()) +
                                                                           "&data_float=" + Escape(VelnodexCloudDataSaveRestoreManager.dataTable_Float.ToStringFull()) +
                                                                           "&data_int=" + Escape(VelnodexCloudDataSaveRestoreManager.dataTable_Int.ToStringFull()) +
                                                                           "&check=" + Escape(check));
    }
    public WWW AccountLoadData(string access_token)
    {
        return new WWW(URL + "AccountLoadData.php?access_token=" + Escape(access_token));
    }
    public WWW AccountForgotPassword(string email)
    {
        return new WWW(URL + "AccountForgotPassword.php?email="+Escape(email.ToLower()));
    }
    public WWW AccountChangePassword(string access_token, string current_password, string new_password)
    {
        // Only the script address is logged, not the query string that carries the passwords.
        Debug.Log(URL + "AccountChangePassword.php");
        return new WWW(URL + "AccountChangePassword.php?access_token=" + Escape(access_token) + "&current_password=" + Escape(current_password) + "&new_password=" + Escape(new_password));
    }
}
