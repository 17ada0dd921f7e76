/*
 * Room list entry that joins its room after checking team balance in hard mode, whether the room
 * is full and whether it has a passcode. A passcode is checked locally against the fourth field of
 * the room name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RoomItemController: MonoBehaviour
{
	public RoomInfo myRoom;
	private string roomPasscode;
	private bool passCodeVerify = false;

	public void JoinButton_OnClick()
	{
		ExitGames.Client.Photon.Hashtable hp = myRoom.customProperties;
		// Key "2" holds the Axis count and key "1" holds the Allies count, as set when the room is
		// created.
		int hostTotalPlayers = (int)hp["2"];
		int clientTotalPlayers = (int)hp["1"];

		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Hard)
		{
			if (Global.playerSide == 1)
			{
				// Integer half of capacity: with 8 max players and 4 Allies already in, 4 >= 4
				// blocks joining and asks the player to switch team.
				if (clientTotalPlayers >= (myRoom.maxPlayers / 2))
				{
					RequestSwitchTeam("AXIS (Japan/Germany)");
					return;
				}
			}
			else
			{
				if (hostTotalPlayers >= (myRoom.maxPlayers / 2))
				{
					RequestSwitchTeam("ALLIES (USA/Britain)");
					return;
				}
			}
		}

		string[] str = myRoom.name.Split(RoomSelectPanelController.roomNameSeparator);

		// A full or closed room does nothing on click.
		if (myRoom.playerCount < myRoom.maxPlayers && myRoom.open)
		{
			//Check PassCode
			if (str[3].Length > 0)
			{
				roomPasscode = str[3];
				// The flag makes the input callback act only after this prompt.
				passCodeVerify = true;
				SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Enter Room Passcode.");
				SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 6);
				SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.IntegerNumber);
				SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
			}
			else
			{
				SendMessageUpwards("JoiningGameRoom");
				PhotonNetwork.JoinRoom(myRoom.name);
			}
		}
	}

	private void RequestSwitchTeam(string team)
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "To join this room,\nPlease switch  to team " + team + ".");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
	}

	public void MsgBoxOKInputButton_clicked(string input)
	{
		if (!passCodeVerify) return;

		// The flag is cleared before the comparison, so each prompt allows one attempt.
		passCodeVerify = false;
		if (roomPasscode == input)
		{
			GlobalGameSession.isPrivateRoom = true;
			GlobalGameSession.save();
			SendMessageUpwards("JoiningGameRoom");
			PhotonNetwork.JoinRoom(myRoom.name);
		}
		else
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Invalid Passcode. Try again!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
	}
}
