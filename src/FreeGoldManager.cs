/*
 * Start hides each button whose VelnodexCloud key exists; the review and wall-post keys include
 * gameVersion, so those buttons return after a version change, while the like key does not. Each
 * reward method sets its key, hides its button, adds gold and saves, then opens a link through
 * Invoke one second later. Promo codes go through an input box and an iterator that waits on a
 * VelnodexCloudAPI request.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grants gold for a store review, a wall post, a page like and promo codes. Each one-off reward
/// hides its button and records a VelnodexCloud key.
/// </summary>
public class FreeGoldManager : MonoBehaviour
{
	private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";
	public const string APPSTORE_URL = "https://play.google.com/store/apps/details?id=com.zalrevio.wingsofduty";
	public const string FACEBOOK_PAGE_URL = "https://www.facebook.com/examplepage";
	public const string FACEBOOK_PAGE_APP_URL = "fb://profile/YOUR_FACEBOOK_PAGE_ID";
	
	// Buttons for each function        
	public GameObject LikeUsOnFB_button; 
	public GameObject ReviewAppstore_button;
	public GameObject FB_Post_button;
	public GameObject uiLoadingPanel;
	
	public GameObject velnodexCloudManager;
	
	void Start()
	{
		// Review and post keys are per version, so a new gameVersion offers those rewards again.
		if (VelnodexCloud.HasKey ("Reviewed"+Global.gameVersion)) {
			ReviewAppstore_button.SetActive (false);
		}

		if (VelnodexCloud.HasKey ("PostOnFBWall" + Global.gameVersion)) {
			FB_Post_button.SetActive (false);
		}

		if (VelnodexCloud.HasKey ("LikedFB")) {
			LikeUsOnFB_button.SetActive (false);
		}
	}

	public void PromoCode()
	{
		this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please enter or paste your RestoreCode below:");
		this.SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 20);
		this.SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.Standard);
		
		this.SendMessageUpwards(MessageBoxCaller.MessageBoxInput, this.gameObject);

	}


	/// <summary>
	/// Null or empty input ends the iterator before any request is made or the loading panel is
	/// shown.
	/// </summary>
	IEnumerator MsgBoxOKInputButton_clicked(string input)
	{
        if (input == null || input == string.Empty )
        {
            yield break;
		}

		uiLoadingPanel.SetActive (true);
		WWW request = FindObjectOfType<VelnodexCloudAPI> ().ClaimPromoCode (input);
		// Polls once per frame until the request finishes, with the loading panel covering the
		// wait.
		while (!request.isDone) {
			yield return null;
		}
		uiLoadingPanel.SetActive (false);

        // A request error raises the failure box and grants nothing.
        if (request.error != null)
        {
			Debug.Log (request.error);
			this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Failed to redeem your PromoCode, please try again later!");
			this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
			yield break;
        }

		if(request.text != string.Empty)
		{
			// A non-empty body is parsed as the gold amount, and int.Parse throws on non-numeric
			// text. Only 1 to 100000 is accepted; a body of "500" adds 500 gold, saves, and
			// broadcasts SaveGameData.
			var amt = int.Parse (request.text);
			if (amt <= 0 || amt > 100000) {
				this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Invalid PromoCode. Redeem over limit. Please report this error.");
				this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
				yield break;
			}
			GlobalPilotProfile.SetGoldAmount (GlobalPilotProfile.player_goldMedal_amount + amt);
			GlobalPilotProfile.SaveSettings ();
			this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Congrats! You have redeemed " + amt + " G.");
			this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
			this.velnodexCloudManager.BroadcastMessage("SaveGameData", SendMessageOptions.DontRequireReceiver);		
			yield break;
			
		}

		// An empty body means the code was not accepted.
		if(request.text == string.Empty)
		{
			this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Invalid PromoCode. Please try again.");
			this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
		

	}

	/// <summary>
	/// The key, the hidden button and the gold all happen here, before the share dialog opens one
	/// second later.
	/// </summary>
	public void PostOnWall(int amount) {
		VelnodexCloud.SetInt ("PostOnFBWall" + Global.gameVersion, 1);
		FB_Post_button.SetActive (false);
		GlobalPilotProfile.SetGoldAmount (GlobalPilotProfile.player_goldMedal_amount + amount);
		GlobalPilotProfile.SaveSettings ();
		Invoke ("PostOnWallNow", 1.0f);
	}

	void PostOnWallNow()
	{
		this.ShareToFacebook(APPSTORE_URL, "Wings Of Duty - WW2 - Combat Flight Simulator", "FREE Download from the AppStore", "Experience famous air battles of the World War 2. Wings of Duty brings realistic combat flight simulation experience to mobile platforms with 360 degrees detail-realistic cockpits, carrier operation, multi-player battle, arcade/historic/realistic modes and more...", "https://www.facebook.com");
	}

	private void ShareToFacebook(string linkParameter, string nameParameter, string captionParameter, string descriptionParameter, string redirectParameter) {

	
		string fbAddress = FACEBOOK_URL
			+ "?app_id=" + FACEBOOK_APP_ID
				+ "&link=" + WWW.EscapeURL(linkParameter)
				+ "&name=" + WWW.EscapeURL(nameParameter)
				+ "&caption=" + WWW.EscapeURL(captionParameter)
				+ "&description=" + WWW.EscapeURL(descriptionParameter)
				+ "&redirect_uri=" + WWW.EscapeURL(redirectParameter);
		Debug.Log (fbAddress);
		Application.OpenURL(fbAddress);
	}
	
	public void ReviewOnAppStore(int amount){
		VelnodexCloud.SetInt ("Reviewed"+Global.gameVersion, 1);
		ReviewAppstore_button.SetActive (false);
		GlobalPilotProfile.SetGoldAmount (GlobalPilotProfile.player_goldMedal_amount + amount);
		GlobalPilotProfile.SaveSettings ();
		Invoke("ReviewOnAppStoreNow", 1.0f);
	}

	void ReviewOnAppStoreNow()
	{
		Application.OpenURL (APPSTORE_URL);
	}
	
	public void LikeUsOnFacebook(int amount){
		VelnodexCloud.SetFloat ("LikedFB", 1.0f); // yeah, FB only like can't repeat.
		LikeUsOnFB_button.SetActive (false);
		GlobalPilotProfile.SetGoldAmount (GlobalPilotProfile.player_goldMedal_amount + amount);
		GlobalPilotProfile.SaveSettings ();
		Invoke("LikeUsOnFacebookNow", 1.0f);
	}

	void LikeUsOnFacebookNow()
	{
		// The web page opens as well when timeSinceLevelLoad has advanced one second or less
		// across the app-link call.
		var t1 = Time.timeSinceLevelLoad;
		Application.OpenURL (FACEBOOK_PAGE_APP_URL);
		if ((Time.timeSinceLevelLoad - t1) <= 1.0f) {
			Application.OpenURL (FACEBOOK_PAGE_URL);
		}

	}

}
