/*
 * Shows a support prompt with the device ID and, on Yes, opens a mail draft whose subject lists
 * the callsign, player ID, device ID, an Md5Sum of the device identifier, the device model and the
 * game version.
 */
using UnityEngine;

public class CustomerSupportController : MonoBehaviour {
	
	public const string ContactSupportStr =
		"Thanks for playing Wings Of Duty, for any issues with the game, please contact us via email at support@flightgame.example.\n" +
			" Device ID: ";
	
	public void ContactSupport()
	{
		this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, ContactSupportStr + GlobalSecurity.DeviceID());
		this.SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject);
	}
	
	public void MsgBoxYesButton_clicked()
	{
		// EscapeUriString percent-encodes spaces and similar characters so the subject stays
		// inside the mailto query.
		Application.OpenURL ("mailto:support@flightgame.example?subject="
		                     + System.Uri.EscapeUriString ("Callsign: "+ GlobalPilotProfile.profileCallsign + " [" + GameCenterController.LoadPlayerID() + "]" + "[" + GlobalSecurity.DeviceID () + "]"+ "[" + GlobalSecurity.Md5Sum (SystemInfo.deviceUniqueIdentifier) + "]"
		                                          + "[" + SystemInfo.deviceModel + "] ver[" + Global.gameVersion + "]"
		                                          )
		                     );
	}
}
