/*
 * Lobby panel that lists open rooms and creates new ones. The room name holds network time, host
 * name, a private marker and the passcode, separated by '~', and two lobby-visible properties
 * start the Allies and Axis counts at zero. List entries parse those fields back out to label
 * rooms and check passcodes. Message box prompts return the passcode through
 * MsgBoxOKInputButton_clicked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RoomSelectPanelController: MonoBehaviour
{
	public GameObject flightEnvironment;
	public Toggle toggleSmallRoom;
	public Toggle toggleMediumRoom;
	public Toggle toggleLargeRoom;
	public Toggle toggleVeryLargeRoom;
	public Toggle togglePrivateRoom;
	public Text textPasscode;

	public GameObject roomListPanel;
	public GameObject roomItemPrefab;

	private RoomInfo[] roomList;

	public GameObject uiLoadingPanel;

	public int maxPlayerCount;
	/// <summary>
	/// Separates the fields of a room name; RoomItemController splits on it too.
	/// </summary>
	public static char roomNameSeparator = '~';

	private string msg = "Warning! Larger game room could be very laggy and slow for low-end devices.";

	public string password = string.Empty;
	public string passwordRequired = string.Empty;

	// Use this for initialization
	void Start()
	{
	}


	private void RefreshRoomList()
	{
		// Destroy takes effect at the end of the frame, so the children stay in place during this
		// loop and indexing by i is unaffected.
		for (int i = 0; i < roomListPanel.transform.childCount; i++)
		{
			Destroy(roomListPanel.transform.GetChild(i).gameObject);
		}

		roomList = PhotonNetwork.GetRoomList();
		for (int i = 0; i < roomList.Length; i++)
		{
			// Closed rooms get no entry at all.
			if (roomList[i].open)
			{
				GameObject roomItem = (GameObject)Instantiate(roomItemPrefab);
				roomItem.transform.SetParent(roomListPanel.transform);
				roomItem.transform.localScale = new Vector3(1, 1, 1);
				roomItem.transform.localRotation = Quaternion.identity;

				string[] str = roomList[i].name.Split(roomNameSeparator);

				ExitGames.Client.Photon.Hashtable hp = roomList[i].customProperties;
				int hostTotalPlayers = (int)hp["2"];
				int clientTotalPlayers = (int)hp["1"];

				// A name without separators cannot supply the host or marker fields, so its entry
				// is created but hidden.
				if (str.Length > 1)
				{
					// Example label: "#0 - By [Pilot]  - (2 Allies vs 3 Axis ) - 5 of 8 max
					// (Private)".
					string htmlBody = "#" + i + " - By [" + str[1] + "]  - (" + clientTotalPlayers + " Allies vs " + hostTotalPlayers + " Axis ) - " + roomList[i].playerCount + " of " + roomList[i].maxPlayers + " max " + str[2];

					roomItem.GetComponentInChildren<Text>().text = htmlBody;
					roomItem.GetComponent<RoomItemController>().myRoom = roomList[i];
					roomItem.SetActive(true);
				}
				else
				{
					roomItem.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Reached by SendMessageUpwards from a room entry; it pauses audio, shows the loading panel
	/// and hides this panel.
	/// </summary>
	public void JoiningGameRoom()
	{
		AudioListener.pause = true;
		uiLoadingPanel.SetActive(true);
		gameObject.SetActive(false);
	}

	public void notifyRoomSizeLag_Large()
	{
		if (toggleLargeRoom.isOn)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, msg);
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
	}

	public void notifyRoomSizeLag_VeryLarge()
	{
		if (toggleVeryLargeRoom.isOn)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, msg);
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
	}

	public void btnProceed_OnClick()
	{
		if (togglePrivateRoom.isOn)
		{
			GlobalGameSession.isPrivateRoom = true;
			Debug.Log("************** PRIVATE ROOM");
		}
		else
		{
			GlobalGameSession.isPrivateRoom = false;
			Debug.Log("************** PUBLIC ROOM");
		}

		GlobalGameSession.save();
		AudioListener.pause = true;

		// The first checked toggle wins; with none checked, maxPlayerCount keeps its existing
		// value.
		if (toggleSmallRoom.isOn)
		{
			maxPlayerCount = 6;
		}
		else if (toggleMediumRoom.isOn)
		{
			maxPlayerCount = 8;
		}
		else if (toggleLargeRoom.isOn)
		{
			maxPlayerCount = 12;
		}
		else if (toggleVeryLargeRoom.isOn)
		{
			maxPlayerCount = 16;
		}

		string roomName = string.Empty;
		// For example "1234.5~Pilot~(Private)~123456"; a public room gives "1234.5~Pilot~~".
		// String.Split keeps empty fields, so readers still see four fields.
		roomName += PhotonNetwork.time.ToString() + roomNameSeparator + PhotonNetwork.playerName + roomNameSeparator + passwordRequired + roomNameSeparator + password;

		Debug.Log("Create Room in survival mode: " + roomName + " | Max player count: " + maxPlayerCount);

		ExitGames.Client.Photon.Hashtable roomAttri = new ExitGames.Client.Photon.Hashtable();
		roomAttri["1"] = 0;//totalAlliesPlayers
		roomAttri["2"] = 0; //totalAxisPlayers

		// These properties are exposed in the lobby so room entries can read the team counts
		// before joining.
		string[] roomPropsInLobby = { "1", "2" };

		PhotonNetwork.CreateRoom(roomName, true, true, maxPlayerCount, roomAttri, roomPropsInLobby);
	}

	public void OnPrivateToggleSelected()
	{
		if (togglePrivateRoom.isOn)
		{
			// The marker becomes the third name field and shows in list labels.
			passwordRequired = "(Private)";
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text,
				"Create Room Passcode. Only players with passcode could join this room.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 6);
			SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.IntegerNumber);
			SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
		}
		else
		{
			passwordRequired = string.Empty;
		}
	}

	public void MsgBoxOKInputButton_clicked(string input)
	{
		password = input;
		textPasscode.text = "Passcode: " + password;
	}

	public void MsgBoxCancelButton_clicked()
	{
		// Cancelling still sets a fixed six-digit passcode instead of leaving it empty.
		MsgBoxOKInputButton_clicked("123456");
	}

	public void buttonExitGameplay()
	{
		// Re-enables camera movement, keeps the summary panel off, saves the session and
		// broadcasts GameStop through the flight environment.
		DisableCameraMovement.disableCameraMovement = false;

		GlobalGameSession.displaySummaryPanel = false;
		GlobalGameSession.save();
		flightEnvironment.BroadcastMessage("GameStop");
	}
}
