/*
 * Offers a review prompt once per game version, skipping the first checkReview call. Either answer
 * stores the current version under "GameReviewed", and Yes adds ReviewRewardGoldAmount gold one
 * second later and opens the store page for the build's distribution.
 */
using UnityEngine;

public class GameReviewController : MonoBehaviour {


	public static int ReviewRewardGoldAmount = 10;
	/// <summary>
	/// Static, so it is shared by all instances and keeps its value across scenes.
	/// </summary>
	static bool firstTime = true;

	public void checkReview()
	{
		if (firstTime) {
			firstTime = false;
			return;
		}

		var tell = VelnodexCloud.GetString ("GameReviewed");
		if (tell == null || tell != Global.gameVersion) {
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Would you like to rate and review this game? \nYou will earn " + ReviewRewardGoldAmount.ToString () + " GOLDs for free.");
			this.SendMessageUpwards (MessageBoxCaller.MessageBoxYESNO, this.gameObject);
		}

	}

	void MsgBoxYesButton_clicked()
	{
		VelnodexCloud.SetString("GameReviewed", Global.gameVersion);
		Invoke("ReviewOnAppStoreNow", 1.0f);
	}

	void MsgBoxNoButton_clicked()
	{
		VelnodexCloud.SetString("GameReviewed", Global.gameVersion);
	}

	void ReviewOnAppStoreNow()
	{
		GlobalPilotProfile.SetGoldAmount (GlobalPilotProfile.player_goldMedal_amount + ReviewRewardGoldAmount);

		if (GlobalDist.platDist == GlobalDist.PlatformDistribution.AMA) {
			Application.OpenURL ("http://www.amazon.com/gp/mas/dl/android?p=com.zalrevio.wingsofduty");
		} else {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.zalrevio.wingsofduty");
		}

	}

}
