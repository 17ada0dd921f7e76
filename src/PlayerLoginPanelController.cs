/*
 * Runs the sign-in panel: it prefills saved credentials, checks the input, signs in with a SHA-256
 * hash of the password, and offers password reset and exit. Network calls run as coroutines
 * started by BroadcastMessage, which is also how the account-creation panel starts SignIn on this
 * object after registering. Messages to the user go upwards as a colour, text and box-type
 * sequence. The message box calls back by method name: MsgBoxOKInputButton_clicked receives the
 * typed email, and MsgBoxYesButton_clicked confirms exit. A successful sign-in stores the returned
 * token and hands off to LoadData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerLoginPanelController : MonoBehaviour 
{
	public InputField inputEmail;
	public InputField inputPassword;
	public Button btnSignIn;
	public Button btnExit;
	public GameObject panelLoading;



	void Awake()
	{

	}

	void Start()
	{
		if (PlayerPrefs.HasKey ("SignInEmail")) {
			inputEmail.text = PlayerPrefs.GetString("SignInEmail");
		}

		if (PlayerPrefs.HasKey ("SignInPassword")) {
			inputPassword.text = PlayerPrefs.GetString("SignInPassword");
		}

		// The welcome box appears once per device, because the key is set right after showing it;
		// the sign-up flow can also set this key.
		if (!PlayerPrefs.HasKey ("SignInFirstTime")) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "WELCOME\nSign up an account with us and all existing \ngame data will be saved permanently online.");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			PlayerPrefs.SetInt ("SignInFirstTime", 1);
		}
	}

	public void btnForgotPassword_OnClick()
	{
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.gray);
		//send message to MessageBoxModule to display a input message box
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please enter your account's email address");
		
		//send a int to set the text input field character limit to 50 for the input message box
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 50);
		
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.EmailAddress);
		
		//send message to MessageBoxModule to display a input message box, when user entered a value for the textinputfield, 
		//this script will recieve a message :  "MsgBoxOKInputButton_clicked" along with the 
		//value of the textInputField
		SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
	}
	
	/// <summary>
	/// Called by the message box with the typed email, and the reply chooses the message. A body
	/// equal to the lower-cased email means the reset went through, any other non-empty body is
	/// shown as it is, and an empty body means the address was not found. For example, typing Abc
	/// succeeds only when the server returns abc.
	/// </summary>
	IEnumerator MsgBoxOKInputButton_clicked(string email)
	{
		WWW www = new WODAccountWWW ().AccountForgotPassword (email);
		while (!www.isDone) { yield return null; }
		if (www.error != null) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Unable to contact server! Try again later.");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
		} else if (www.text != null && www.text != string.Empty) {
			if (www.text == email.ToLower ()) {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Your password has been reset.\nA temporary password sent to your email address: " + www.text);
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			} else {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, www.text);
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			}
		} else {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, 
			                    "Unable to find your email address: " + email + "\nPlease make sure enter the same email of your account.");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
		}
	}

	public void btnExit_OnClick()
	{
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Do you want to exit the game?");
		SendMessageUpwards (MessageBoxCaller.MessageBoxYESNO, gameObject);
	}

	/// <summary>
	/// Same field checks as sign-up but without a confirmation; passing them starts the SignIn
	/// coroutine through BroadcastMessage, which also reaches components on child objects.
	/// </summary>
	public void btnSignIn_OnClick()
	{
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);

		if (inputEmail.text == null || inputEmail.text == string.Empty) 
		{
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Email address cannot be blank!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}
		
		if (inputPassword.text == null || inputPassword.text == string.Empty || inputPassword.text.Length < 6) 
		{
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Password cannot be blank or less than 6 characters!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		BroadcastMessage ("SignIn");
	}

	private void MsgBoxYesButton_clicked()
	{
	    Application.Quit();
	}

	/// <summary>
	/// Hides the button and shows the loading panel while waiting. On success it returns early and
	/// leaves the loading panel up while LoadData runs; both failure paths fall through to the
	/// lines that restore them.
	/// </summary>
	IEnumerator SignIn()
	{
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);

		btnSignIn.gameObject.SetActive (false);
		panelLoading.SetActive (true);

		WWW www = new WODAccountWWW().AccountSignIn (inputEmail.text, GlobalSecurity.Sha256(inputPassword.text));
		while (!www.isDone) { yield return null; }
		
		if (www.error != null) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Account sign in failed!\n" + www.error);
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
		} else {	
			if (www.text != null && www.text != string.Empty) {
				// The non-empty body is kept as the access token. Only the email is remembered for
				// the next launch, and any saved password key is removed.
				PlayerPrefs.SetString("SignInEmail", inputEmail.text);
				PlayerPrefs.DeleteKey("SignInPassword");
				VelnodexCloudDataStorageManager.access_token = www.text;
				BroadcastMessage("LoadData");
				yield break;
			} else {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Wrong email or password!. Try again!");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			}
		}
		panelLoading.SetActive (false);
		btnSignIn.gameObject.SetActive (true);
	}
}
