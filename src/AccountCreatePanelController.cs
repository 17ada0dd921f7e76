/*
 * Drives a sign-up form: it checks the email and password fields, shows an agreement panel, and
 * then, once the user agrees, runs two chained coroutines. The first asks the server whether the
 * email is already taken, and the second registers the account with a SHA-256 hash of the
 * password. Errors go up the hierarchy as a box colour, then the text, then an OK box, all through
 * SendMessageUpwards. After a successful registration, the entered credentials are copied into the
 * sign-in panel, which is activated and told to run SignIn, so the new account is signed in at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AccountCreatePanelController : MonoBehaviour 
{
	public InputField txtEmail;
	public InputField txtEmailSignIn;
	public InputField txtPassword;
	public InputField txtPasswordSignIn;
	public InputField txtConfirmPassword;
	public GameObject panelPlayerLogin;
	public GameObject panelAgreement;
	public Button btnSignUp;

	/// <summary>
	/// Checks run in order and stop at the first failure, so only one message is shown; for
	/// example, a 5-character password fails the length test even when the confirmation matches.
	/// Passing every check only opens the agreement panel, and the network work starts from
	/// btnAgree_OnClick.
	/// </summary>
	public void btnSignUp_OnClick()
	{
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
		
		if (txtEmail.text == null || txtEmail.text == string.Empty) 
		{
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Email address cannot be blank!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}
		
		if (txtPassword.text == null || txtPassword.text == string.Empty || txtPassword.text.Length < 6) 
		{
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Password cannot be blank or less than 6 characters!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}
		
		if (txtConfirmPassword.text == null || txtConfirmPassword.text == string.Empty) 
		{
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Confirm password cannot be blank!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}	
		
		if (txtConfirmPassword.text != txtPassword.text) 
		{
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Password confirmation doesn't match!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		panelAgreement.SetActive (true);
	}

	public void btnAgree_OnClick()
	{
		BroadcastMessage ("SignUp_Step_1");
	}

	/// <summary>
	/// Hides the sign-up button so the request cannot be started twice. Both failure branches show
	/// it again, and on success SignUp_Step_2 shows it at its end.
	/// </summary>
	IEnumerator SignUp_Step_1()
	{
		btnSignUp.gameObject.SetActive (false);
		WWW www = new WODAccountWWW ().AccountEmailCheck (txtEmail.text);
		while (!www.isDone) { yield return null; }
		if (www.error != null) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Email check failed!\n" + www.error);
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			btnSignUp.gameObject.SetActive (true);
			
		} else if (www.text != null && www.text != string.Empty) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, 
			           "Your email is already exist in our system.\nPlease use Forgot Password to recover your account.");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			btnSignUp.gameObject.SetActive (true);
		} else {
			BroadcastMessage ("SignUp_Step_2");
		}
	}

	IEnumerator SignUp_Step_2()
	{
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);

		// The password is hashed before it is sent; the plain text stays in the input field and is
		// copied into the sign-in panel below.
		WWW www = new WODAccountWWW ().AccountSignUp (txtEmail.text, GlobalSecurity.Sha256 (txtPassword.text));
		while (!www.isDone) { yield return null; }

		if (www.error != null) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Account sign up failed!\n" + www.error);
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
		} else if (www.text != null) {
			// When the AccountLinked key is already present, all stored values are cleared before
			// the flag is set again. SignInFirstTime is set to 1, which stops the sign-in panel
			// from showing its welcome box.
			if (VelnodexCloud.HasKey("AccountLinked")) {
				VelnodexCloud.DeleteAll();
				PlayerPrefs.SetInt("SignInFirstTime", 1);
			}
			VelnodexCloud.SetFloat("AccountLinked", 1f);
			txtEmailSignIn.text = txtEmail.text;
			txtPasswordSignIn.text = txtPassword.text;
			panelPlayerLogin.SetActive (true);
			gameObject.SetActive (false);
			panelPlayerLogin.BroadcastMessage("SignIn");
		}
		btnSignUp.gameObject.SetActive (true);
	}
}
