/*
 * Validates a password-change form and submits it to the account service. The click handler checks
 * the fields in a fixed order and shows the first failure through message-box messages sent up the
 * hierarchy. It then hides the submit button and triggers SubmitNewPassword by name. That
 * coroutine transforms both passwords, waits for the request, reports the outcome and shows the
 * button again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChangePasswordController : MonoBehaviour {
	public InputField txtCurrentPassword;
	public InputField txtNewPassword;
	public InputField txtConfirmNewPassword;

	public GameObject btnSubmit;

	/// <summary>
	/// Clears all three fields each time the panel opens, so input from an earlier visit does not
	/// carry over.
	/// </summary>
	public void OnEnable(){
		txtCurrentPassword.text = string.Empty;
		txtNewPassword.text = string.Empty;
		txtConfirmNewPassword.text = string.Empty;
	}

	public void btnSubmit_OnClick(){
		// Sets the message color before any check, so every message this handler sends uses it.
		SendMessageUpwards( MessageBoxCaller.MessageBox_Color, Color.red );
		// A five-character entry such as "abcde" is rejected here; six or more characters pass.
		if( txtCurrentPassword.text == null || txtCurrentPassword.text == string.Empty  || txtCurrentPassword.text.Length < 6 ){
			SendMessageUpwards( MessageBoxCaller.MessageBox_Text, "Current password cannot be blank or less than 6 characters!" );
			SendMessageUpwards( MessageBoxCaller.MessageBoxOKNoReturn, this.gameObject );
			return;
		}
		if( txtNewPassword.text == null || txtNewPassword.text == string.Empty || txtNewPassword.text.Length < 6  ){
			SendMessageUpwards( MessageBoxCaller.MessageBox_Text, "New password cannot be blank or less than 6 characters!" );
			SendMessageUpwards( MessageBoxCaller.MessageBoxOKNoReturn, this.gameObject );
			return;
		}
		// Compares only the new password with its confirmation; equality with the current password
		// is tested next.
		if( txtConfirmNewPassword.text != txtNewPassword.text){
			SendMessageUpwards( MessageBoxCaller.MessageBox_Text, "Confirm new password confirmation doesn't match!" );
			SendMessageUpwards( MessageBoxCaller.MessageBoxOKNoReturn, this.gameObject );
			return;
		}
		if( txtCurrentPassword.text == txtNewPassword.text){
			SendMessageUpwards( MessageBoxCaller.MessageBox_Text, "New password cannot be the same as your current password!" );
			SendMessageUpwards( MessageBoxCaller.MessageBoxOKNoReturn, this.gameObject );
			return;
		}
		
		// Hiding the button blocks a second submit while the request runs; the coroutine shows it
		// again on every outcome.
		btnSubmit.SetActive(false);
		BroadcastMessage("SubmitNewPassword");
	}

	IEnumerator SubmitNewPassword(){
		// Both passwords go through GlobalSecurity.Sha256 before sending, and the success test
		// below compares the response with the transformed new password.
		string current_password = GlobalSecurity.Sha256( txtCurrentPassword.text );
		string new_password = GlobalSecurity.Sha256( txtNewPassword.text );
		
		WWW www = new WODAccountWWW().AccountChangePassword( VelnodexCloudDataStorageManager.access_token, current_password, new_password );
		
		// Polls once per frame until the request completes.
		while( !www.isDone)
			yield return null;
		
		if( www.error != null ){ // network error
			SendMessageUpwards( MessageBoxCaller.MessageBox_Text, "Update password failed!" );
			SendMessageUpwards( MessageBoxCaller.MessageBoxOKNoReturn, this.gameObject);
		} else if ( www.text != null && www.text != string.Empty && www.text == new_password ){
			SendMessageUpwards( MessageBoxCaller.MessageBox_Text, "New password has been updated!" );
			SendMessageUpwards( MessageBoxCaller.MessageBoxOKNoReturn, this.gameObject);

			// Closes the form only on success, so after a failure it stays open for another
			// attempt.
			this.gameObject.SetActive(false);
		} else {
			SendMessageUpwards( MessageBoxCaller.MessageBox_Text, "Current password does not match!" );
			SendMessageUpwards( MessageBoxCaller.MessageBoxOKNoReturn, this.gameObject);
		}
		
		btnSubmit.SetActive(true);
	}
}
