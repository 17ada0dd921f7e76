/*
 * Keeps the pilot profile in static fields and copies them to and from the VelnodexCloud key-value
 * store: callsign, credentials, a max-G setting, medal balances with their limits, and per-nation
 * kill and mission counters. Keys are built as a nation prefix plus a field name, so the key
 * strings in load, save and GetTotalStats must stay in step. On scene start, Awake records whether
 * the gold key is absent, and then Start loads everything. Loading creates the missing balance
 * keys, so a fresh profile can only be detected by that earlier check, which triggers one initial
 * transaction message. LoadSettings also raises the anti-fraud flag when a loaded balance is over
 * its limit.
 */
using UnityEngine;

public class GlobalPilotProfile : MonoBehaviour
{
	/// <summary>
	/// Cap applied to profileMaxG on save, while loading allows values up to 12; a loaded 10 is
	/// kept in memory but is written and capped as 6 on the next save.
	/// </summary>
	public const float maxGLimit = 6.0f;
	public static float gGainFactor = 0.01f;
	public static string profileCallsign;
	public static string profileEmail;
	public static string profilePassword;
	public static float profileMaxG;
	
	// amounts 
	public static int player_goldMedal_amount = 0;		// gold medal amount
	public static int player_gold_conversion_limit = 0; // gold medal daily converted Silver amount
	public static int player_silverMedal_amount = 0;		// silver medal amount
	/// <summary>
	/// These three limits are compared in LoadSettings against the loaded balances, and going over
	/// any one of them sets the fraud flag.
	/// </summary>
	public static int player_goldMedal_amount_limit = 250000; // gold medal amount limit
	public static int player_gold_conversion_limit_max = 250000; // gold conversion daily amount limit
	public static int player_silverMedal_amount_limit = 6000000; // silver medal amount limit
	public static int gold_silver_ratio = 2; // 1 gold = 2 silver
	public static int XP_G_ratio = 5;
	
	// country stats
	// USA
	public static int usa_profile_AA_Kills;
	public static int usa_profile_AG_Kills;
	public static int usa_profile_NVAL_Kills;
	public static int usa_profile_Friendly_Kills;
	public static int usa_profile_total_points;
	public static int usa_profile_victory;
	public static int usa_profile_death;
	public static int usa_profile_ejection;
	public static int usa_profile_rescues;
	// British
	public static int british_profile_AA_Kills;
	public static int british_profile_AG_Kills;
	public static int british_profile_NVAL_Kills;
	public static int british_profile_Friendly_Kills;
	public static int british_profile_total_points;
	public static int british_profile_victory;
	public static int british_profile_death;
	public static int british_profile_ejection;
	public static int british_profile_rescues;
	// German
	public static int german_profile_AA_Kills;
	public static int german_profile_AG_Kills;
	public static int german_profile_NVAL_Kills;
	public static int german_profile_Friendly_Kills;
	public static int german_profile_total_points;
	public static int german_profile_victory;
	public static int german_profile_death;
	public static int german_profile_ejection;
	public static int german_profile_rescues;
	// Japan
	public static int japan_profile_AA_Kills;
	public static int japan_profile_AG_Kills;
	public static int japan_profile_NVAL_Kills;
	public static int japan_profile_Friendly_Kills;
	public static int japan_profile_total_points;
	public static int japan_profile_victory;
	public static int japan_profile_death;
	public static int japan_profile_ejection;
	public static int japan_profile_rescues;
	// Russian
	public static int russian_profile_AA_Kills;
	public static int russian_profile_AG_Kills;
	public static int russian_profile_NVAL_Kills;
	public static int russian_profile_Friendly_Kills;
	public static int russian_profile_total_points;
	public static int russian_profile_victory;
	public static int russian_profile_death;
	public static int russian_profile_ejection;
	public static int russian_profile_rescues;
	
	// total stats
	public static int total_AA_kill;
	public static int total_GND_kill;
	public static int total_NVAL_kill;
	public static int total_Friendly_kill;
	public static int total_victory_point;
	public static int total_death;
	public static int total_eject;
	public static int total_rescue;
	
	public static string selectedCountry;
	
	// Read before any Start of the scene loads the profile, which writes this key.
	private bool initialGame;
	/// <summary>
	/// Must run before any Start in the scene calls the loader, because the loader writes
	/// player_goldMedal_amount when it is missing.
	/// </summary>
	private void Awake () { initialGame = !VelnodexCloud.HasKey("player_goldMedal_amount"); }
	/// <summary>
	/// Loading runs first, so the statics hold the stored values before the initial-game message is
	/// sent upwards to whatever handles SaveTransactionData.
	/// </summary>
	private void Start ()
	{
		LoadSettings ();
		// initial data value
		if (initialGame)
		{
			SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData, "Initial Game.");
		}
	}
	
	/// <summary>
	/// Rebuilds the totals from the store, not from the in-memory statics, so values not yet saved
	/// are not counted. Totals are zeroed first because the loop only adds. Each total sums five
	/// nation prefixes; for example, AA kills of 3, 0, 2, 0 and 1 give total_AA_kill 6.
	/// </summary>
	public static void GetTotalStats()
	{
		total_AA_kill = 0;
		total_GND_kill = 0;
		total_NVAL_kill = 0;
		total_Friendly_kill = 0;
		total_victory_point = 0;
		total_death = 0;
		total_eject = 0;
		total_rescue = 0;
		string [] nations = {"usa", "british", "german", "japan", "russian"};
		foreach(string nation in nations)
		{
			total_AA_kill += VelnodexCloud.GetInt(nation+"_profile_AA_Kills");
			total_GND_kill += VelnodexCloud.GetInt(nation+"_profile_AG_Kills");
			total_NVAL_kill += VelnodexCloud.GetInt(nation+"_profile_NVAL_Kills");
			total_Friendly_kill += VelnodexCloud.GetInt(nation+"_profile_Friendly_Kills");
			total_victory_point += VelnodexCloud.GetInt(nation+"_profile_victory");
			total_death += VelnodexCloud.GetInt(nation+"_profile_death");
			total_eject += VelnodexCloud.GetInt(nation+"_profile_ejection");
			total_rescue += VelnodexCloud.GetInt(nation+"_profile_rescues");
		}
	}
	
	/// <summary>
	/// Handler for the message-box OK message; it quits the application.
	/// </summary>
	private void MsgBoxOKButton_clicked()
	{
		Application.Quit();
	}
	
	
	/// <summary>
	/// Values are explicit, so they stay fixed if members are reordered; AMOR4 is 11, after the
	/// bomber entries.
	/// </summary>
	public enum UnitType
	{
		AIR = 0,
		GND = 1,
		NAVAL = 2,
		AMOR0 = 3,
		AMOR1 = 4,
		AMOR2 = 5,
		AMOR3 = 6,
		BOMBER1 = 7,
		BOMBER2 = 8,
		BOMBER3 = 9,
		BOMBER4 = 10,
		AMOR4 = 11
	}
	
	/// <summary>
	/// Wipes every stored key, zeroes the three balances and then saves. SaveSettings writes the
	/// profile strings and counters back from the current statics, but it does not write the
	/// balance keys, so those stay absent until the loader or a Set method writes them.
	/// </summary>
	public static void ResetPurchases()
	{
		VelnodexCloud.DeleteAll();
		player_goldMedal_amount = 0;
		player_gold_conversion_limit = 0;
		player_silverMedal_amount = 0;
		SaveSettings ();
	}
	
	/// <summary>
	/// Caps profileMaxG at maxGLimit, then writes the profile strings, max G and the counters for
	/// the usa, british, german and japan prefixes; balances are written only through the Set
	/// methods.
	/// </summary>
	public static void SaveSettings()
	{			
			if (profileMaxG > maxGLimit) {
				profileMaxG = maxGLimit;
			}
		
			VelnodexCloud.SetString ("profileCallsign", profileCallsign);
			VelnodexCloud.SetString ("profileEmail", profileEmail);
			VelnodexCloud.SetString ("profilePassword", profilePassword);
			VelnodexCloud.SetFloat ("profileMaxG", profileMaxG);
	        // usa
	        VelnodexCloud.SetInt ("usa_profile_AA_Kills", usa_profile_AA_Kills);
	        VelnodexCloud.SetInt ("usa_profile_AG_Kills", usa_profile_AG_Kills);
	        VelnodexCloud.SetInt ("usa_profile_NVAL_Kills", usa_profile_NVAL_Kills); 
	        VelnodexCloud.SetInt ("usa_profile_Friendly_Kills", usa_profile_Friendly_Kills);
	        VelnodexCloud.SetInt ("usa_profile_total_points", usa_profile_total_points);
	        VelnodexCloud.SetInt ("usa_profile_victory", usa_profile_victory);
	        VelnodexCloud.SetInt ("usa_profile_death", usa_profile_death);
	        VelnodexCloud.SetInt ("usa_profile_ejection", usa_profile_ejection);
	        VelnodexCloud.SetInt ("usa_profile_rescues", usa_profile_rescues);
	        // british
			VelnodexCloud.SetInt ("british_profile_AA_Kills", british_profile_AA_Kills);
			VelnodexCloud.SetInt ("british_profile_AG_Kills", british_profile_AG_Kills);
			VelnodexCloud.SetInt ("british_profile_NVAL_Kills", british_profile_NVAL_Kills);
			VelnodexCloud.SetInt ("british_profile_Friendly_Kills", british_profile_Friendly_Kills);
			VelnodexCloud.SetInt ("british_profile_total_points", british_profile_total_points);
			VelnodexCloud.SetInt ("british_profile_victory", british_profile_victory);
			VelnodexCloud.SetInt ("british_profile_death", british_profile_death);
			VelnodexCloud.SetInt ("british_profile_ejection", british_profile_ejection);
			VelnodexCloud.SetInt ("british_profile_rescues", british_profile_rescues);
			// german
			VelnodexCloud.SetInt ("german_profile_AA_Kills", german_profile_AA_Kills);
			VelnodexCloud.SetInt ("german_profile_AG_Kills", german_profile_AG_Kills);
			VelnodexCloud.SetInt ("german_profile_NVAL_Kills", german_profile_NVAL_Kills);
			VelnodexCloud.SetInt ("german_profile_Friendly_Kills", german_profile_Friendly_Kills);
			VelnodexCloud.SetInt ("german_profile_total_points", german_profile_total_points);
			VelnodexCloud.SetInt ("german_profile_victory", german_profile_victory);
			VelnodexCloud.SetInt ("german_profile_death", german_profile_death);
			VelnodexCloud.SetInt ("german_profile_ejection", german_profile_ejection);
			VelnodexCloud.SetInt ("german_profile_rescues", german_profile_rescues);
			// japan
			VelnodexCloud.SetInt ("japan_profile_AA_Kills", japan_profile_AA_Kills);
			VelnodexCloud.SetInt ("japan_profile_AG_Kills", japan_profile_AG_Kills);
			VelnodexCloud.SetInt ("japan_profile_NVAL_Kills", japan_profile_NVAL_Kills);
			VelnodexCloud.SetInt ("japan_profile_Friendly_Kills", japan_profile_Friendly_Kills);
			VelnodexCloud.SetInt ("japan_profile_total_points", japan_profile_total_points);
			VelnodexCloud.SetInt ("japan_profile_victory", japan_profile_victory);
			VelnodexCloud.SetInt ("japan_profile_death", japan_profile_death);
			VelnodexCloud.SetInt ("japan_profile_ejection", japan_profile_ejection);
			VelnodexCloud.SetInt ("japan_profile_rescues", japan_profile_rescues);
	}

	/// <summary>
	/// Instance wrapper that adds the limit check to the static loader. For example, a stored gold
	/// amount of 250001 is over the 250000 limit and sets AntiFraudManager.flagFraudDetect, while
	/// exactly 250000 does not. This method only ever sets the flag.
	/// </summary>
	public void LoadSettings()
	{
		_LoadSettings();

		if(player_goldMedal_amount > player_goldMedal_amount_limit || player_silverMedal_amount > player_silverMedal_amount_limit || player_gold_conversion_limit > player_gold_conversion_limit_max)
		{
			AntiFraudManager.flagFraudDetect = true;
		}

	}


    /// <summary>
    /// Static, so other loaders can call it after data is restored. The selected country comes from
    /// PlayerPrefs, while everything else comes from the cloud store.
    /// </summary>
    public static void _LoadSettings()
    {

		selectedCountry = PlayerPrefs.GetString("CountrySelect");
		Debug.Log("current selected Country is " + selectedCountry);
		
		profileCallsign = VelnodexCloud.GetString ("profileCallsign");
		// An empty stored callsign falls back to Guest.
		if (profileCallsign == string.Empty || profileCallsign == null) {
			profileCallsign = "Guest";
		}
		
		profileEmail = VelnodexCloud.GetString ("profileEmail");
		profilePassword = VelnodexCloud.GetString ("profilePassword");
		
		// A stored 0 is replaced by the 1.75 default and anything above 12 becomes 12; negative
		// values pass through unchanged.
		profileMaxG = VelnodexCloud.GetFloat ("profileMaxG");
		if (profileMaxG == 0.0f) {
			profileMaxG = 1.75f;
		} 
		else if (profileMaxG > 12.0f) {
			profileMaxG = 12.0f;
		}

		// USA
        usa_profile_AA_Kills = VelnodexCloud.GetInt ("usa_profile_AA_Kills");
        usa_profile_AG_Kills = VelnodexCloud.GetInt ("usa_profile_AG_Kills");
        usa_profile_NVAL_Kills = VelnodexCloud.GetInt ("usa_profile_NVAL_Kills");       
        usa_profile_Friendly_Kills = VelnodexCloud.GetInt ("usa_profile_Friendly_Kills");
        usa_profile_total_points = VelnodexCloud.GetInt ("usa_profile_total_points");
        usa_profile_victory = VelnodexCloud.GetInt ("usa_profile_victory");
        usa_profile_death = VelnodexCloud.GetInt ("usa_profile_death");
        usa_profile_ejection = VelnodexCloud.GetInt ("usa_profile_ejection");
        usa_profile_rescues = VelnodexCloud.GetInt ("usa_profile_rescues");
		// British
		british_profile_AA_Kills = VelnodexCloud.GetInt ("british_profile_AA_Kills");
		british_profile_AG_Kills = VelnodexCloud.GetInt ("british_profile_AG_Kills");
		british_profile_NVAL_Kills = VelnodexCloud.GetInt ("british_profile_NVAL_Kills");
		british_profile_Friendly_Kills = VelnodexCloud.GetInt ("british_profile_Friendly_Kills");
		british_profile_total_points = VelnodexCloud.GetInt ("british_profile_total_points");
		british_profile_victory = VelnodexCloud.GetInt ("british_profile_victory");
		british_profile_death = VelnodexCloud.GetInt ("british_profile_death");
		british_profile_ejection = VelnodexCloud.GetInt ("british_profile_ejection");
		british_profile_rescues = VelnodexCloud.GetInt ("british_profile_rescues");
		// German
		german_profile_AA_Kills = VelnodexCloud.GetInt ("german_profile_AA_Kills");
		german_profile_AG_Kills = VelnodexCloud.GetInt ("german_profile_AG_Kills");
		german_profile_NVAL_Kills = VelnodexCloud.GetInt ("german_profile_NVAL_Kills");
		german_profile_Friendly_Kills = VelnodexCloud.GetInt ("german_profile_Friendly_Kills");
		german_profile_total_points = VelnodexCloud.GetInt ("german_profile_total_points");
		german_profile_victory = VelnodexCloud.GetInt ("german_profile_victory");
		german_profile_death = VelnodexCloud.GetInt ("german_profile_death");
		german_profile_ejection = VelnodexCloud.GetInt ("german_profile_ejection");
		german_profile_rescues = VelnodexCloud.GetInt ("german_profile_rescues");
		// Japan
		japan_profile_AA_Kills = VelnodexCloud.GetInt ("japan_profile_AA_Kills");
		japan_profile_AG_Kills = VelnodexCloud.GetInt ("japan_profile_AG_Kills");
		japan_profile_NVAL_Kills = VelnodexCloud.GetInt ("japan_profile_NVAL_Kills");
		japan_profile_Friendly_Kills = VelnodexCloud.GetInt ("japan_profile_Friendly_Kills");
		japan_profile_total_points = VelnodexCloud.GetInt ("japan_profile_total_points");
		japan_profile_victory = VelnodexCloud.GetInt ("japan_profile_victory");
		japan_profile_death = VelnodexCloud.GetInt ("japan_profile_death");
		japan_profile_ejection = VelnodexCloud.GetInt ("japan_profile_ejection");
		japan_profile_rescues = VelnodexCloud.GetInt ("japan_profile_rescues");

        // Balances are read as absolute values, so a stored -500 loads as 500. A missing key is
        // created with a default but the static keeps its current value; for example, the
        // conversion-limit key is written as 1000 while player_gold_conversion_limit is left
        // alone.
        if (VelnodexCloud.HasKey("player_gold_conversion_limit"))
            player_gold_conversion_limit = Mathf.Abs(VelnodexCloud.GetInt("player_gold_conversion_limit"));
        else 
			VelnodexCloud.SetInt("player_gold_conversion_limit", 1000);       
		
        if (VelnodexCloud.HasKey("player_goldMedal_amount"))
            player_goldMedal_amount = Mathf.Abs(VelnodexCloud.GetInt("player_goldMedal_amount"));
        else 
			VelnodexCloud.SetInt("player_goldMedal_amount", 0);
		
		if (VelnodexCloud.HasKey("player_silverMedal_amount"))
			player_silverMedal_amount = Mathf.Abs(VelnodexCloud.GetInt("player_silverMedal_amount"));
		else 
			VelnodexCloud.SetInt("player_silverMedal_amount", 0);
	}
	
	/// <summary>
	/// Each setter writes the store first and then the static, keeping the two in step. No cap or
	/// limit check happens here, so a value over the limit is only flagged on the next
	/// LoadSettings.
	/// </summary>
	public static void SetGoldAmount(int goldAmount)
	{
		VelnodexCloud.SetInt("player_goldMedal_amount", goldAmount);
		player_goldMedal_amount = goldAmount;
	}
	
	public static void SetSilverAmount(int silverAmount)
	{
		VelnodexCloud.SetInt("player_silverMedal_amount", silverAmount);
		player_silverMedal_amount = silverAmount;
	}
	
	public static void SetConvLimit(int limitAmount)
	{
		VelnodexCloud.SetInt("player_gold_conversion_limit", limitAmount);
		player_gold_conversion_limit = limitAmount;
	}
}
