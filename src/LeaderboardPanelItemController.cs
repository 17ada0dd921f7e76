/*
 * Holds the text fields of one leaderboard row, which the leaderboard panel fills when it builds
 * rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPanelItemController : MonoBehaviour {
	
	public Text textRank;
	public Text textCallsign;
	public Text textAir_GND_Kill;
	public Text textNavalKill;

	public Text textDeath;
	public Text textBailout;
	public Text textVictory;
	public Text textFriendlyKill;
	public Text textRescue;
	public Text textTotalScore;
}
