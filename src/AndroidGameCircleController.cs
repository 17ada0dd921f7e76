/*
 * Manages Google Play Games sign-in for the sign-in and sign-out buttons. It keeps itself only on
 * the GOO distribution. Three seconds after Start it authenticates if no one is signed in. Every
 * second it copies the sign-in state into GameCenterController and shows the matching button.
 * Sign-out first asks for confirmation through a yes/no message box sent up the hierarchy, and the
 * yes handler does the actual sign-out.
 */
using UnityEngine;

public class AndroidGameCircleController : MonoBehaviour {
	public GameObject btnSignIn;
	public GameObject btnSignOut;
	// Use this for initialization
	void Awake () {
		// On any other distribution the whole object is destroyed before Start runs, so none of
		// the invokes are ever scheduled.
		if (GlobalDist.platDist != GlobalDist.PlatformDistribution.GOO) {
			Destroy (gameObject);
			return;
		}
	}
		
	void Start () {
		Invoke("SlowStart", 3);
		InvokeRepeating("SlowUpdate", 1, 1);
	}

	void SlowStart(){
		if (!Prime31.PlayGameServices.isSignedIn()) {
			_signIn();
		}
	}

	void _authenticationSucceededEvent(){
		Debug.Log("****************************  GGPLAY SIGNED IN ********************************");
		Prime31.GPGPlayerInfo localPlayerInfo = Prime31.PlayGameServices.getLocalPlayerInfo();
		//if only callsign is guest - save profile, not just publicID
		GameCenterController.SavePlayerID (localPlayerInfo.playerId);
		// Only the default "guest" callsign, in any letter case, is replaced by the Play account
		// name; a callsign the player has already set is kept.
		if (GlobalPilotProfile.profileCallsign.ToLower()=="guest") {
			GlobalPilotProfile.profileCallsign = localPlayerInfo.name;
			GlobalPilotProfile.SaveSettings ();
		}		

	}
	
	void SlowUpdate(){
		GameCenterController.isSignedIn = Prime31.PlayGameServices.isSignedIn();
		if (GameCenterController.isSignedIn) {
			btnSignIn.SetActive(false);
			btnSignOut.SetActive(true);
		}else{
			// While signed out, the cached player ID is cleared on every poll.
			GameCenterController.playerID = null;
			btnSignIn.SetActive(true);
			btnSignOut.SetActive(false);
		}
	}
	
	void _showLeaderboards(){
	}

	void _showAchievements(){
	}

	void _signIn(){
		Prime31.PlayGameServices.authenticate();
	}
	
	void _signOut(){
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Sign out Google Play Services will DELETE all game DATA on this device.\nAre you sure to continue?");
		// This object is passed as the dialog target, and the sign-out happens in
		// MsgBoxYesButton_clicked below, not here.
		SendMessageUpwards (MessageBoxCaller.MessageBoxYESNO, gameObject);

	}

	void MsgBoxYesButton_clicked(){
		Prime31.PlayGameServices.signOut();
		// Every PlayerPrefs key is deleted, not just sign-in data, and the current scene is then
		// reloaded so it starts from empty prefs.
		PlayerPrefs.DeleteAll ();
		Application.LoadLevel(Application.loadedLevelName);
	}
}
