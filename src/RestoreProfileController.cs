/*
 * Restores a player profile from the cloud after a red warning and a yes/no confirmation. A yes
 * opens the email prompt, and one input handler receives both the email and password answers. Once
 * the password arrives, it calls DeviceRestore with the email and encoded password. It then sends
 * the returned text upwards as RestoreGameData, or shows an error.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Crosstales.BWF;

public class RestoreProfileController : MonoBehaviour {
	public GameObject UILoadingPanel;
	
	string email;
	string password;
	
	public void PromptForRestoreProfile()
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "WARNING! Restore player profile from the internet \n" +
															"will overwrite the existing local profile.\n\n" +
															"Do you want to continue?");
		SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, gameObject);
	}
	
	public void MsgBoxYesButton_clicked() {
		PromptForEmail();
	}
	
	public void PromptForEmail()
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please type your registered email address");
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 50);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.EmailAddress);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
	}
	
	public void PromptForPassword()
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please type your password");
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 20);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.Password);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
	}
	
	/// <summary>
	/// The email answer leads to the password prompt. The password answer asks the server for the
	/// profile's restore code, as registration stored it, and the cloud restore then overwrites the
	/// local profile.
	/// </summary>
	public IEnumerator MsgBoxOKInputButton_clicked(string value)
	{
		// email is null before the first answer and again after each request starts, so it marks
		// which answer this is.
		if (email == null) {
			email = value.Trim().ToLower();
			PromptForPassword();
			yield break;
		}
		password = value;
		UILoadingPanel.SetActive(true);
		WWW www = FindObjectOfType<VelnodexCloudAPI>().DeviceRestore(email, GlobalSecurity.StringEnc(password));
		// Cleared as soon as the request starts, so the next attempt begins again with the email
		// prompt.
		email = null;
		while (!www.isDone) yield return null;
		UILoadingPanel.SetActive(false);
		
		// A request error and an empty reply are both reported as no matching profile.
		if (www.error != null || www.text == string.Empty) {
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unable to find a profile with this email and password.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		} else {
			SendMessageUpwards("RestoreGameData", www.text);
		}
	}
}
