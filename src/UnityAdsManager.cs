/*
 * Wraps Unity Ads for the rotation in ShowAds, which broadcasts ShowFullscreenAds and
 * ShowRewardedVideo to this object. Awake initializes the service only where the platform supports
 * it. Fullscreen ads reward silver and report back through upward messages, while rewarded videos
 * grant gold only when the video finishes.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
    void Awake()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_GAME_ID", false);
        }
        else {
            Debug.Log("Platform not supported");
        }
    }

    public void ShowFullscreenAds(int XPAmount)
    {
        if (!Advertisement.IsReady())
        {
            SendMessageUpwards("AdsDisplayFailed");
            return;
        }
        else {
            Advertisement.Show();
            // The reward is added and saved right after Show is called, without waiting for the
            // outcome of the ad.
            GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount + XPAmount);
            GlobalPilotProfile.SaveSettings();
            SendMessageUpwards("RewardXPNow", XPAmount);
        }
    }

    public void ShowRewardedVideo(int GoldAmount)
    {
        if (!Advertisement.IsReady())
        {
					// Reports that the ad is not ready with its own message box instead of
					// AdsDisplayFailed.
					SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
					SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Sorry! Advertisement is temporary not ready. \nPlease try again later.");
					SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            return;
        }
        Advertisement.Show("rewardedVideoZone", new ShowOptions
        {
            resultCallback = result =>
            {
                Debug.Log(result.ToString());
                // A skipped or failed video gives no gold.
                if (result == ShowResult.Finished)
                {
                    // Video completed. Offer a reward to the player.
                    GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount + GoldAmount);
                    GlobalPilotProfile.SaveSettings();

							SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
							SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You've got " + GoldAmount + " Gs.");
							this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
                }
            }
        });
    }

}
