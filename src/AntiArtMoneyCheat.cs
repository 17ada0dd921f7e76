/*
 * Each frame reloads the medal counts and the gold conversion limit from cloud storage into the
 * static profile. It takes the absolute value, so a stored -50 becomes 50. The testCheat switch
 * writes large test amounts once and then clears itself.
 */
using UnityEngine;

public class AntiArtMoneyCheat : MonoBehaviour {
	public bool testCheat = false;
	void Update () {
		GlobalPilotProfile.player_goldMedal_amount = Mathf.Abs(VelnodexCloud.GetInt ( "player_goldMedal_amount" ));
		GlobalPilotProfile.player_silverMedal_amount = Mathf.Abs(VelnodexCloud.GetInt ( "player_silverMedal_amount" ));
		GlobalPilotProfile.player_gold_conversion_limit = Mathf.Abs(VelnodexCloud.GetInt ( "player_gold_conversion_limit" ));

		if(testCheat){
			testCheat = false;
			GlobalPilotProfile.player_goldMedal_amount = 100000;
			GlobalPilotProfile.player_silverMedal_amount = 10000;
		}
	}
}
