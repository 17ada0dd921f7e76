using UnityEngine;
using UnityEngine.UI;
using Crosstales.BWF;

/// <summary>
/// Shows a red warning first, since a restore overwrites the local profile. YES leads to the email
/// prompt.
/// </summary>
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
	
	/// <summary>
	/// Uses the same 50 and 20 character limits as registration, so registered values fit.
	/// </summary>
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
}
