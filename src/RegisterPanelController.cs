/*
 * Drives account prompts through a message box reached by SendMessageUpwards. Each prompt sets the
 * text, input limit and content type, then opens the input box with this object as the reply
 * target. promptIndex tells MsgBoxOKInputButton_clicked which answer arrived. A callsign is
 * validated and sent to the cloud API as a change; an email leads to the password prompt; a
 * password starts RegisterProfile.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Crosstales.BWF;
using System;

public class RegisterPanelController : MonoBehaviour {
	public GameObject UILoadingPanel;
	/// <summary>
	/// 1 means callsign, 2 email, 3 password; set by the matching Prompt method before the box
	/// opens.
	/// </summary>
	int promptIndex;
	string email;
	string password;
    public GameObject FreeGoldMan;
	public GameObject IAP_Manager;
    public GameObject androidGameSaveController;

	public void Start(){
		SendMessageUpwards("ProfileTextSet");
	}
	
	public void PromptForCallsign()
	{
		promptIndex = 1;
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please type your new callsign");
		// Callsigns are limited to 20 characters of input.
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 20);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.Standard);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
	}
	
	public void PromptForEmail()
	{
		promptIndex = 2;
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please type your email address");
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 50);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.EmailAddress);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
	}
	
	public void PromptForPassword()
	{
		promptIndex = 3;
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please create a password");
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 20);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.Password);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
	}
	
	/// <summary>
	/// For example "Ace.Pilot" is rejected because of the dot, while "Ace-Pilot" passes this check.
	/// </summary>
	public static bool CheckForIllegalCharacter(string value)
	{
		if (value.Contains("`") || value.Contains("~") || value.Contains("!") || value.Contains("^") || 
            value.Contains("*") || value.Contains("_") || value.Contains("=") || value.Contains("+") || 
            value.Contains("|") || value.Contains("\\") || value.Contains(":") || value.Contains(";") || 
            value.Contains("\"") || value.Contains("'") || value.Contains(",") || value.Contains(".") || 
            value.Contains("?") || value.Contains("/"))
			return true;
		return false;
	}
	
	/// <summary>
	/// Split gives one more part than there are separators, so more than 2 parts means the
	/// character occurs twice or more. For example "a@b@c" gives 3 parts and is rejected, "a@b"
	/// gives 2 and passes; a double space is also rejected.
	/// </summary>
	public static bool CheckForRepeatedSpecialCharacter(string value)
	{
		if (value.Contains("  "))
			return true;
		if (value.Split('@').Length > 2 || value.Split('$').Length > 2 || value.Split('%').Length > 2 || value.Split('(').Length > 2 ||
			value.Split(')').Length > 2 || value.Split('[').Length > 2 || value.Split(']').Length > 2 || value.Split('{').Length > 2 || 
            value.Split('}').Length > 2 || value.Split('<').Length > 2 || value.Split('>').Length > 2)
			return true;
		return false;
	}
	//when the OK button is clicked
	public IEnumerator MsgBoxOKInputButton_clicked(string value)
	{
		// Trimming first means leading or trailing spaces do not count toward the 6-character
		// minimum.
		value = value.Trim();
		switch (promptIndex)
		{
			case 1://callsign
				{
					if (CheckForIllegalCharacter(value))
					{
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text,
							"Callsign cannot have following characters:\n" +
							" ` ~ ! ^ * - | \\ : ; \" ' , . ? { }/\n" +
							"Please change your callsign to something else.");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						yield break;
					}
					if (CheckForRepeatedSpecialCharacter(value))
					{
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text,
							"Callsign cannot have repeated special characters.\n" +
							"Please change your callsign to something else.");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						yield break;
					}
					// For example "Maverick" (8 characters) passes, "Ace" (3) is refused.
					if (value == null || value == string.Empty || value.Length < 6)
					{
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Callsign requires minimum 6 characters.");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						yield break;
					}
					// Compared in upper case, so "guest", "Guest" and "GUEST" are all refused.
					if (value.ToUpper() == "GUEST")
					{
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Callsign must be different than 'Guest'.");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn); 
						yield break;
					}
                    // Special words checked before the bad-word filter and the server call; they
                    // trigger other objects and never change the callsign.
                    if (value.ToUpper() == "PROMOCODE")
                    {
                        FreeGoldMan.BroadcastMessage("PromoCode");
                        yield break;
                    }
					//***************************************
					//ad hoc make code to show saveGameSnapshot
					//***************************************
					if (value.ToUpper() == "SHOWSNAPS")
					{
						androidGameSaveController.BroadcastMessage("ShowSnapshots");
						yield break;
					}					
					
                    //Filter out bad words
                    if (BWFManager.Contains(value))
                    {
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You have entered a prohibited word. \nUse a different callsign!");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						yield break;
					}
					// The server gets both the current and the requested callsign; the loop waits
					// a frame at a time until the request finishes.
					WWW www = FindObjectOfType<VelnodexCloudAPI>().ChangeCallsign(GlobalPilotProfile.profileCallsign, value);
					while (!www.isDone) yield return null;
					if (www.error != null)
					{
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Change Callsign failed!");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						yield break;
					}
					// An empty reply is read as the name being taken. A reply equal to the
					// requested name, ignoring case, means success. Any other reply text is shown
					// to the player as it is.
					if (www.text == string.Empty)
					{
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "This callsign is taken by someone else.\nPlease enter a different callsign.");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						yield break;
					}
					if (www.text.ToLower() == value.ToLower())
					{
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Your callsign has changed!");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						// The local profile changes only after the server echoes the new name
						// back.
						GlobalPilotProfile.profileCallsign = value;
						GlobalPilotProfile.SaveSettings();
						yield break;
					}
					SendMessageUpwards(MessageBoxCaller.MessageBox_Text, www.text);
					SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
					yield break;
				}
			case 2://email
				{
					// The email is lower-cased and held until the password is entered; its format
					// is only shaped by the EmailAddress input type.
					email = value.ToLower();
					PromptForPassword();
					yield break;
				}
			case 3://password
				{
					if (value == null || value == string.Empty || value.Length < 6)
					{
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Password requires minimum 6 characters.\nPlease try again.");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						yield break;
					}
					password = value;
					// BroadcastMessage reaches RegisterProfile on this object, and Unity runs an
					// IEnumerator method called by message as a coroutine.
					BroadcastMessage("RegisterProfile");
					yield break;
				}
		}
	}
	
	IEnumerator RegisterProfile()
	{
		// The loading panel stays up through the request and, on success, the 3-second wait; it is
		// hidden at the end on both paths.
		UILoadingPanel.SetActive(true);
		// The password is sent encoded with GlobalSecurity.StringEnc, and that same encoded form
		// is what gets stored locally.
		WWW www = FindObjectOfType<VelnodexCloudAPI>().DeviceRegister(GlobalPilotProfile.profileCallsign, email, GlobalSecurity.StringEnc(password));
		while (!www.isDone) yield return null;
		
		if (www.error != null)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Failed to register your profile, please try again later!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
		else
		{
			GlobalPilotProfile.profileEmail = email;
			GlobalPilotProfile.profilePassword = GlobalSecurity.StringEnc(password);
			GlobalPilotProfile.SaveSettings();
			SendMessageUpwards("ProfileTextSet");
			GlobalPilotProfile.SaveSettings();
			

			yield return new WaitForSeconds(3);
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Profile registered succesfully!\nYour profile is now saved online automatically.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		
		
		}
		
		UILoadingPanel.SetActive(false);
	}
}
