/*
 * Tallies one match's kills, deaths and victories in static fields, keeps them in PlayerPrefs, and
 * at the end of a match turns them into an XP and currency reward on a summary panel. Start waits
 * one second, then SlowStart computes XP, shows notices, reloads the tallies from PlayerPrefs,
 * fills the labels and picks VictoryResult or DefeatedResult. Both lead to UpdateProfileScore,
 * which adds the tallies to the selected country's totals in GlobalPilotProfile, saves that
 * profile and clears the session through reset_summary. In a public room, ScoreUpdate then counts
 * the XP label up on a repeating timer and enables the dismiss button when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GlobalGameSession : MonoBehaviour {
	public GameObject velnodexCloudManager;
	public GameObject btnDismiss;
	public LeaderboardPanelController leaderBoardController;
	
	/// <summary>
	/// Persisted by save as 1 or 0 and restored by load; reset_summary clears it.
	/// </summary>
	public static bool displaySummaryPanel = false;
	
	public static string player_destroyed_item_names = string.Empty;
	public static int my_Air_kills = 0;
	public static int my_FriendlyKills = 0;
	public static int my_Ground_kills = 0;
	public static int my_Naval_kills = 0;
	public static int my_Assist_kills = 0;
	public static int my_Death = 0;
	public static int my_Eject = 0;
	public static int my_Rescue = 0;
	public static int my_victories = 0;
	/// <summary>
	/// my_XP and my_G are derived in SlowStart rather than tallied, and reset leaves both
	/// untouched, so ScoreUpdate can still read my_XP after the session has been cleared.
	/// </summary>
	public static int my_XP = 0;
	public static int my_G = 0;
	/// <summary>
	/// Private rooms earn no XP or silver: UpdateProfileScore zeroes my_XP and skips the count-up.
	/// </summary>
	public static bool isPrivateRoom = false;
	
	public static float gLoad = 0;
	public static float gGain = 0;
	
	public Text OutCome;
	public Text Callsign;
	public Text Medals;
	public Text MaxG;
	public Text Rank;
	public Text AirKills;
	public Text FriendlyKills;
	public Text NavalKills;
	public Text GroundKills;
	public Text AssistKills;
	public Text Death;
	public Text Bailouts;
	public Text XPEarn;
	public Text MaxGgain;
	
	public Image TopBorder;
	public Image FlagImage;
	public Image PlayerAvatar;
	
	public Sprite[] FlagImageSprite;
	
	/// <summary>
	/// count_step, invokeNum, currentMedal and maxScore drive the ScoreUpdate count-up; SlowStart
	/// sets the last three before the timer starts.
	/// </summary>
	int count_step = 1;
	public AudioClip ScoreSound;
	int invokeNum = 0;
	int currentMedal = 0;
	int maxScore = 0;
	int randomNumber = 0;
	
	// Use this for initialization
	void Start () {
		// The one-second delay defers all summary work to SlowStart.
		Invoke("SlowStart", 1f);
	}
	
	void SlowStart () {
		btnDismiss.SetActive(false);
		
		float xpRatio = 1f;
		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic) {
			xpRatio = 1.5f;
		}
		// XP = (xpRatio·100·(air+ground+rescue) + 50·assists + 500·naval − 300·friendly) ×
		// max(1.5·victories, 1), floored at 0 and rounded. Example: Realistic (1.5) with 2 air, 1
		// ground, 1 assist and 1 victory gives (450 + 50) × 1.5 = 750; the same in other modes
		// gives (300 + 50) × 1.5 = 525; 2 friendly kills alone give −600, clamped to 0.
		my_XP = Mathf.RoundToInt(Mathf.Max((xpRatio*(100 * (my_Air_kills + my_Ground_kills + my_Rescue)) + 50 * my_Assist_kills + 500 * my_Naval_kills - 300 * my_FriendlyKills) * Mathf.Max(my_victories*1.5f, 1f), 0));
		
		// my_G is the XP converted by the profile's XP_G_ratio.
		my_G = Mathf.RoundToInt((float)(my_XP/GlobalPilotProfile.XP_G_ratio));
		
		
		// A friendly kill replaces the victory notice and also suppresses the Realistic-mode
		// notice below, even when XP stayed positive.
		if (my_FriendlyKills > 0)
		{
			gameObject.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You killed friendly, we have no tolerance for that.");
			gameObject.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
		else if (my_victories > 0 && my_XP > 0 && !isPrivateRoom)
		{
			gameObject.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Achieved victory.\nYour earning was increased by 50%!!");
			gameObject.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
		
		if (my_FriendlyKills == 0 && xpRatio > 1f && my_XP > 0 && !isPrivateRoom) {
			gameObject.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Realistic Mode: XP Earning increased 50%!");
			gameObject.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
		
		// maxScore is the largest of these counts and sets both how far ScoreUpdate counts and its
		// step size; it is taken from the in-memory tallies, before load() replaces them.
		int[] allScore = {my_Air_kills, my_Ground_kills, my_Death, my_Eject, my_XP, my_G};
		maxScore = allScore.Max();
		invokeNum = 0;
		currentMedal = 0;
		
		// Reloads the tallies from PlayerPrefs; the labels and the profile totals below read these
		// stored values.
		load();
		
		AirKills.text = my_Air_kills.ToString();
		FriendlyKills.text = my_FriendlyKills.ToString();
		NavalKills.text = my_Naval_kills.ToString();
		GroundKills.text = my_Ground_kills.ToString();
		Death.text = my_Death.ToString();
		Bailouts.text = my_Eject.ToString();
		AssistKills.text = my_Assist_kills.ToString();
		MaxGgain.text = string.Format( "{0:0.00}", gGain);
		GlobalPilotProfile._LoadSettings();
		Callsign.text = GlobalPilotProfile.profileCallsign;
		
		// Any victory count above zero counts as a win, and the flag passed to ReportAllScores
		// matches the branch taken.
		if (my_victories > 0)
		{
			VictoryResult();
			GameCenterController.ReportAllScores(true);
		}
		else
		{
			DefeatedResult();
			GameCenterController.ReportAllScores(false);
		}
	}
	
	/// <summary>
	/// Clears displaySummaryPanel before reset, so the save inside reset stores it as 0, then hides
	/// the flag that UpdateProfileScore shows again afterwards.
	/// </summary>
	public void reset_summary () {
		displaySummaryPanel = false;
		reset ();
		FlagImage.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Zeroes the session tallies and persists them at once; my_XP, my_G and displaySummaryPanel
	/// keep their values.
	/// </summary>
	public static void reset () {
		player_destroyed_item_names = string.Empty;
		my_Air_kills = 0;
		my_FriendlyKills = 0;
		my_Ground_kills = 0;
		my_Naval_kills = 0;
		my_Rescue = 0;
		my_Eject = 0;
		my_Death = 0;
		my_victories = 0;
		my_Assist_kills = 0;
		gLoad = 0f;
		gGain = 0f;
		isPrivateRoom = false;
		save ();
	}
	
	/// <summary>
	/// Booleans are written as 1 or 0 integers because PlayerPrefs has no bool type; load turns
	/// them back with == 1.
	/// </summary>
	public static void save () {
		PlayerPrefs.SetInt ("my_Air_kills", my_Air_kills);
		PlayerPrefs.SetInt ("my_FriendlyKills", my_FriendlyKills);
		PlayerPrefs.SetInt ("my_Ground_kills", my_Ground_kills);
		PlayerPrefs.SetInt ("my_Naval_kills", my_Naval_kills);
		PlayerPrefs.SetInt ("my_Rescue", my_Rescue);
		PlayerPrefs.SetInt ("my_Eject", my_Eject);
		PlayerPrefs.SetInt ("my_Death", my_Death);
		PlayerPrefs.SetInt ("my_victories", my_victories);
		PlayerPrefs.SetFloat ("gLoad", gLoad);
		PlayerPrefs.SetFloat ("gGain", gGain);
		
		if (displaySummaryPanel) PlayerPrefs.SetInt ("displaySummaryPanel", 1);
		else PlayerPrefs.SetInt ("displaySummaryPanel", 0);
		
		if (isPrivateRoom) PlayerPrefs.SetInt ("isPrivateRoom", 1);
		else PlayerPrefs.SetInt ("isPrivateRoom", 0);
	}
	
	/// <summary>
	/// Missing keys read as 0 from PlayerPrefs, so a first run yields zero tallies and both flags
	/// false.
	/// </summary>
	public static void load () {
		my_Air_kills = PlayerPrefs.GetInt ("my_Air_kills");
		my_FriendlyKills = PlayerPrefs.GetInt ("my_FriendlyKills");
		my_Ground_kills = PlayerPrefs.GetInt ("my_Ground_kills");
		my_Naval_kills = PlayerPrefs.GetInt ("my_Naval_kills");
		my_Rescue = PlayerPrefs.GetInt ("my_Rescue");
		my_Eject = PlayerPrefs.GetInt("my_Eject");
		my_Death = PlayerPrefs.GetInt("my_Death");
		my_victories = PlayerPrefs.GetInt("my_victories");
		gLoad = PlayerPrefs.GetFloat("gLoad");
		gGain = PlayerPrefs.GetFloat("gGain");
		
		if (PlayerPrefs.GetInt ("displaySummaryPanel") == 1) {
			displaySummaryPanel = true;
		}
		else {
			displaySummaryPanel = false;
		}
		
		if (PlayerPrefs.GetInt ("isPrivateRoom") == 1) {
			isPrivateRoom = true;
		}
		else {
			isPrivateRoom = false;
		}
	}
	
	public void VictoryResult () {
		TopBorder.color = new Color(255f, 0, 0);
		OutCome.text = "Victory!!";
		
		UpdateProfileScore (true);
	}
	
	public void DefeatedResult () {
		TopBorder.color = new Color(0, 0, 0);
		OutCome.text = "Battle Summary";
		
		UpdateProfileScore (false);
	}
	
	/// <summary>
	/// Each country branch adds the session's air, friendly, naval and ground kills, deaths and
	/// ejections to that country's totals, counts a victory when isVictory is set, and picks the
	/// matching sprite from FlagImageSprite[0..3]. Rescues and assists are not added. A country
	/// matching none of the four strings adds nothing and leaves the flag sprite as it was.
	/// </summary>
	void UpdateProfileScore (bool isVictory) {
		
		// Reloads the profile first so the increments build on the stored totals.
		GlobalPilotProfile._LoadSettings();
		
		Debug.Log("session country "+GlobalPilotProfile.selectedCountry);
		
		if (GlobalPilotProfile.selectedCountry == "USA") {
			
			GlobalPilotProfile.usa_profile_AA_Kills += my_Air_kills;
			GlobalPilotProfile.usa_profile_Friendly_Kills += my_FriendlyKills;
			GlobalPilotProfile.usa_profile_NVAL_Kills += my_Naval_kills;
			GlobalPilotProfile.usa_profile_AG_Kills += my_Ground_kills;
			
			GlobalPilotProfile.usa_profile_death += my_Death;
			GlobalPilotProfile.usa_profile_ejection += my_Eject;
			if(isVictory) GlobalPilotProfile.usa_profile_victory++;
			
			FlagImage.sprite = FlagImageSprite[0];
			
		}
		else if (GlobalPilotProfile.selectedCountry == "British") {
			
			GlobalPilotProfile.british_profile_AA_Kills += my_Air_kills;
			GlobalPilotProfile.british_profile_Friendly_Kills += my_FriendlyKills;
			GlobalPilotProfile.british_profile_NVAL_Kills += my_Naval_kills;
			GlobalPilotProfile.british_profile_AG_Kills += my_Ground_kills;
			
			GlobalPilotProfile.british_profile_death += my_Death;
			GlobalPilotProfile.british_profile_ejection += my_Eject;
			if(isVictory) GlobalPilotProfile.british_profile_victory++;
			
			FlagImage.sprite = FlagImageSprite[1];
			
		}
		else if (GlobalPilotProfile.selectedCountry == "German") {
			
			GlobalPilotProfile.german_profile_AA_Kills += my_Air_kills;
			GlobalPilotProfile.german_profile_Friendly_Kills += my_FriendlyKills;
			GlobalPilotProfile.german_profile_NVAL_Kills += my_Naval_kills;
			GlobalPilotProfile.german_profile_AG_Kills += my_Ground_kills;
			
			GlobalPilotProfile.german_profile_death += my_Death;
			GlobalPilotProfile.german_profile_ejection += my_Eject;
			if(isVictory) GlobalPilotProfile.german_profile_victory++;
			
			FlagImage.sprite = FlagImageSprite[2];
			
		}
		else if (GlobalPilotProfile.selectedCountry == "Japan") {
			
			GlobalPilotProfile.japan_profile_AA_Kills += my_Air_kills;
			GlobalPilotProfile.japan_profile_Friendly_Kills += my_FriendlyKills;
			GlobalPilotProfile.japan_profile_NVAL_Kills += my_Naval_kills;
			GlobalPilotProfile.japan_profile_AG_Kills += my_Ground_kills;
			
			GlobalPilotProfile.japan_profile_death += my_Death;
			GlobalPilotProfile.japan_profile_ejection += my_Eject;
			if(isVictory) GlobalPilotProfile.japan_profile_victory++;
			
			FlagImage.sprite = FlagImageSprite[3];
			
		}
		
		// The session's gGain raises the profile's G tolerance, up to the limit SaveSettings keeps.
		GlobalPilotProfile.profileMaxG = Mathf.Min(GlobalPilotProfile.profileMaxG + gGain, GlobalPilotProfile.maxGLimit);
		MaxG.text = string.Format( "{0:0.00}", GlobalPilotProfile.profileMaxG);
		
		if (!isPrivateRoom) {
			// public room score calculation
			Debug.Log ("************** PUBLIC ROOM");
			// Silver grows by the session XP, capped at player_silverMedal_amount_limit; the
			// count-up starts after one second and ticks every 0.02 seconds.
			GlobalPilotProfile.SetSilverAmount (Mathf.Min (GlobalPilotProfile.player_silverMedal_amount + my_XP, GlobalPilotProfile.player_silverMedal_amount_limit));
	
			InvokeRepeating("ScoreUpdate", 1f, 0.02f);
		}
		else {
			// private room score calculation
			Debug.Log ("************** PRIVATE ROOM");
			my_XP = 0;
			XPEarn.text = "(Disabled)";
			// With no count-up to wait for, the dismiss button is enabled at once.
			btnDismiss.SetActive(true);
		}
			
		// Saving the profile and then clearing the stored session tallies means a later
		// SlowStart's load() reads zeros and does not add these kills again.
		GlobalPilotProfile.SaveSettings();
		
		reset_summary();
		// Shown after reset_summary, which hides the flag.
		FlagImage.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Each tick shows currentMedal while it is at or below my_XP and advances it and invokeNum by
	/// count_step; once invokeNum reaches maxScore the exact XP is shown, the timer stops and
	/// dismiss is enabled. Example: maxScore 525 gives a step of 525/120 = 4 by integer division,
	/// so about 132 ticks or 2.6 s; below 120 the step is 1; with maxScore 0 the first tick stops
	/// at once.
	/// </summary>
	public void ScoreUpdate() {
		
		count_step = Mathf.Max(maxScore/120, 1);
		
		if(currentMedal <= my_XP){
		
			XPEarn.text = currentMedal.ToString();
			currentMedal += count_step;
		}
		
		
		
		if(invokeNum >= maxScore){
		
			XPEarn.text = my_XP.ToString();
			
			CancelInvoke("ScoreUpdate");
			
			btnDismiss.SetActive(true);
		}
		
		invokeNum += count_step;
		// The score sound plays on every tick, the last one included.
		GetComponent<AudioSource>().PlayOneShot(ScoreSound);
	}
	
	/// <summary>
	/// Sums air, ground and naval kills only; friendly and assist kills are left out.
	/// </summary>
	public static int total_score () {
		return my_Air_kills + my_Ground_kills + my_Naval_kills;
	}
}
