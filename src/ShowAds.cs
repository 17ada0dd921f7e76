/// <summary>
/// 使用说明：
///
/// 把ShowAds.cs挂在一个gameobject上，定义AdsNetworks_RewardVideo和AdsNetworks_Fullscreen的Size
/// </summary>
using UnityEngine;

public class ShowAds : MonoBehaviour
{
    /// <summary>
    /// When true, Start may show a pending fullscreen ad and then returns.
    /// </summary>
    public bool fullscreenOnly = false;
    public GameObject[] AdsNetworks_RewardVideo;
    public GameObject[] AdsNetworks_Fullscreen;

	/// <summary>
	/// Passed to the rewarded-video network as the gold it should grant; XPRewardAmount is passed
	/// along with fullscreen ads.
	/// </summary>
	public int GoldRewardAmount = 10;
	public int XPRewardAmount = 50;
	private bool ran = false;

    // Use this for initialization
    void Start ()
    {
		GlobalAds._LoadSettings ();
		if (GlobalAds.disableAds) {
			// With ads disabled nothing is started, including the once-a-second SlowUpdate.
			return;
		}
		InvokeRepeating ("SlowUpdate", 1.0f, 1.0f);
        
		Debug.Log("Show Ads");

        if (GlobalAds.displayFullScreenAd && fullscreenOnly)
        {
            // The flag is cleared before the ad is shown, so one request shows one fullscreen ad.
            GlobalAds.displayFullScreenAd = false;
            ShowFullscreenAds();
        }
        
        if (fullscreenOnly)
        {
            return;
        }
        
    }

	private void SlowUpdate() {
		if (GlobalAds.disableAds && !ran) {
						ran = true;
				}
	}

    public void ShowRewardedVideo()
    {
		string preferenceName = "LastAdsNetworkVideoIndex";
		int index = 0;
		// Networks take turns across sessions: the saved index picks the network, an index past
		// the end resets to 0, and the next index is saved. With three networks the order is 0, 1,
		// 2, 0.
		if(PlayerPrefs.HasKey(preferenceName)) {
			index = PlayerPrefs.GetInt(preferenceName);
			if(index >= AdsNetworks_RewardVideo.Length) {
				index = 0;
			}
		}
		AdsNetworks_RewardVideo[index].BroadcastMessage("ShowRewardedVideo", GoldRewardAmount);

		index++;
		if(index >= AdsNetworks_RewardVideo.Length) {
			index = 0;
		}
		PlayerPrefs.SetInt(preferenceName, index);
    }

    public void ShowFullscreenAds()
    {
		string preferenceName = "LastAdsNetworkFullscreenIndex";
		int index = 0;
		if(PlayerPrefs.HasKey(preferenceName)) {
			index = PlayerPrefs.GetInt(preferenceName);
			if(index >= AdsNetworks_Fullscreen.Length) {
				index = 0;
			}
		}
		// Uses the same rotation as the rewarded video, under its own PlayerPrefs key.
		AdsNetworks_Fullscreen[index].BroadcastMessage("ShowFullscreenAds", XPRewardAmount);
		
		index++;
		if(index >= AdsNetworks_Fullscreen.Length) {
			index = 0;
		}
		PlayerPrefs.SetInt(preferenceName, index);
    }

	/// <summary>
	/// Message targets for the ad networks; for example, UnityAdsManager sends AdsDisplayFailed and
	/// RewardXPNow upward.
	/// </summary>
	private void AdsDisplayFailed() {
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Sorry! Advertisements are not ready to show yet. \nPlease try again later.");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
	}

	private void RewardGoldNow(int GoldAmount) {
				SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
				SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You've got " + GoldAmount + " Gs.");
				SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
	}

	private void RewardXPNow(int XPAmount) {
				SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
				SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You've got " + XPAmount + " XPs.");
				SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
	}

}
