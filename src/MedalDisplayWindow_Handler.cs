/*
 * Refreshes the gold and XP labels every frame from the pilot profile balances.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedalDisplayWindow_Handler : MonoBehaviour {
	
	public Text goldMedalText;
	public Text silverMedalText;

	void Update()
	{
		goldMedalText.text = "G " + GlobalPilotProfile.player_goldMedal_amount.ToString();
		silverMedalText.text = "XP " + GlobalPilotProfile.player_silverMedal_amount.ToString();
	}
}
