/*
 * Fills the pilot profile panel from GlobalPilotProfile. It shows the callsign and maximum G. For
 * each of four countries it shows air, friendly, naval and ground kills, deaths, ejections and
 * victories. SlowUpdate reloads the profile and rewrites every text; it runs on enable and every
 * two seconds after Start. Enabling also submits leaderboard data and shows a one-time tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using Crosstales.BWF;

public class PlayerProfilePanel_setText : MonoBehaviour {
    public InputField callSignText;
    public Text maxGText;
	public Text playerID;
	
	public Text usa_AA_Kills_Text;
	public Text usa_Friendly_Kills_Text;
	public Text usa_Naval_Kills_Text;
	public Text usa_AG_Kills_Text;
	public Text usa_death_Text;
	public Text usa_ejection_Text;
	public Text usa_victory_Text;
	
	public Text british_AA_Kills_Text;
	public Text british_Friendly_Kills_Text;
	public Text british_Naval_Kills_Text;
	public Text british_AG_Kills_Text;
	public Text british_death_Text;
	public Text british_ejection_Text;
	public Text british_victory_Text;
	
	public Text german_AA_Kills_Text;
	public Text german_Friendly_Kills_Text;
	public Text german_Naval_Kills_Text;
	public Text german_AG_Kills_Text;
	public Text german_death_Text;
	public Text german_ejection_Text;
	public Text german_victory_Text;
	
	public Text japan_AA_Kills_Text;
	public Text japan_Friendly_Kills_Text;
	public Text japan_Naval_Kills_Text;
	public Text japan_AG_Kills_Text;
	public Text japan_death_Text;
	public Text japan_ejection_Text;
	public Text japan_victory_Text;

	public GameObject tutorial;
    public LeaderboardPanelController leaderboardPanelController;


    // Use this for initialization
    void Start () {
        // First call after 2 seconds, then every 2 seconds; OnEnable calls SlowUpdate directly so
        // the panel is filled without waiting.
        InvokeRepeating("SlowUpdate", 2, 2); 
	}
	
    /// <summary>
    /// Receives the "ProfileTextSet" message without acting on it; the texts are refreshed by
    /// SlowUpdate instead.
    /// </summary>
    public void ProfileTextSet()
    {
    }
	void OnEnable() {
        leaderboardPanelController.SubmitLeaderboardData();

		// The fixed key means the tutorial appears only the first time this panel is enabled on
		// the device.
		if (PlayerPrefs.HasKey("PilotProfilePanel_first_time")) {
		}
		else {
			tutorial.SetActive(true);
			PlayerPrefs.SetInt("PilotProfilePanel_first_time", 1);			
		}
		SlowUpdate();
	}
	
	/// <summary>
	/// _LoadSettings runs on every pass before the static fields are read, so each refresh uses
	/// freshly loaded values.
	/// </summary>
	public void SlowUpdate()		{

        GlobalPilotProfile._LoadSettings();
        callSignText.text = GlobalPilotProfile.profileCallsign;
        // Two decimal places, for example 7.456 shows as "Max G: 7.46".
        maxGText.text = string.Format("Max G: {0:0.00}", GlobalPilotProfile.profileMaxG);
		
		
		
		// Each country block maps the same seven statistics to its own Text fields; a missing Text
		// reference throws here and stops the rest of the refresh.
		usa_AA_Kills_Text.text = GlobalPilotProfile.usa_profile_AA_Kills.ToString();
		usa_Friendly_Kills_Text.text = GlobalPilotProfile.usa_profile_Friendly_Kills.ToString();
		usa_Naval_Kills_Text.text = GlobalPilotProfile.usa_profile_NVAL_Kills.ToString();
		usa_AG_Kills_Text.text = GlobalPilotProfile.usa_profile_AG_Kills.ToString();
		usa_death_Text.text = GlobalPilotProfile.usa_profile_death.ToString();
			usa_ejection_Text.text = GlobalPilotProfile.usa_profile_ejection.ToString();
		usa_victory_Text.text = GlobalPilotProfile.usa_profile_victory.ToString();
		
		british_AA_Kills_Text.text = GlobalPilotProfile.british_profile_AA_Kills.ToString();
		british_Friendly_Kills_Text.text = GlobalPilotProfile.british_profile_Friendly_Kills.ToString();
		british_Naval_Kills_Text.text = GlobalPilotProfile.british_profile_NVAL_Kills.ToString();
		british_AG_Kills_Text.text = GlobalPilotProfile.british_profile_AG_Kills.ToString();
		british_death_Text.text = GlobalPilotProfile.british_profile_death.ToString();
		british_ejection_Text.text = GlobalPilotProfile.british_profile_ejection.ToString();
		british_victory_Text.text = GlobalPilotProfile.british_profile_victory.ToString();
		
		german_AA_Kills_Text.text = GlobalPilotProfile.german_profile_AA_Kills.ToString();
		german_Friendly_Kills_Text.text = GlobalPilotProfile.german_profile_Friendly_Kills.ToString();
		german_Naval_Kills_Text.text = GlobalPilotProfile.german_profile_NVAL_Kills.ToString();
		german_AG_Kills_Text.text = GlobalPilotProfile.german_profile_AG_Kills.ToString();
		german_death_Text.text = GlobalPilotProfile.german_profile_death.ToString();
		german_ejection_Text.text = GlobalPilotProfile.german_profile_ejection.ToString();
		german_victory_Text.text = GlobalPilotProfile.german_profile_victory.ToString();
		
		japan_AA_Kills_Text.text = GlobalPilotProfile.japan_profile_AA_Kills.ToString();
		japan_Friendly_Kills_Text.text = GlobalPilotProfile.japan_profile_Friendly_Kills.ToString();
		japan_Naval_Kills_Text.text = GlobalPilotProfile.japan_profile_NVAL_Kills.ToString();
		japan_AG_Kills_Text.text = GlobalPilotProfile.japan_profile_AG_Kills.ToString();
		japan_death_Text.text = GlobalPilotProfile.japan_profile_death.ToString();
		japan_ejection_Text.text = GlobalPilotProfile.japan_profile_ejection.ToString();
		japan_victory_Text.text = GlobalPilotProfile.japan_profile_victory.ToString();

	}
}
