/*
 * Connects a Photon chat client under the player's callsign, keeps a saved list of followed names,
 * and turns chat traffic into UI rows. Start connects, restores the list and draws one follow
 * button per name. Update reconnects when the callsign changes and calls Service on the client
 * each frame. Client callbacks subscribe the one channel in selectedChannelName, add message rows
 * while trimming the oldest, and recolor follow buttons by online status. Adding and removing
 * names goes through message boxes raised with SendMessageUpwards, whose answers come back to
 * MsgBoxOKInputButton_clicked and MsgBoxYesButton_clicked.
 */
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Crosstales.BWF;
using Crosstales.BWF.Model;
using System.Linq;

public class ChatHandler : MonoBehaviour, IChatClientListener
{
	public static string followPlayerMessage = "Please input the player name who you'd like to follow.";
	public static string removeNameMessage;

	public string ChatAppId; // set in inspector!
	public int HistoryLengthToFetch;
	public Text inputText;
	public Text addFriendInputText;
	public Text deleteFriendInputText;

	public Text miniChatText;
	public GameObject chatTextPrefab;
	public GameObject followedButtonPrefab;

	public InputField privateNameInputText;

	/// <summary>
	/// Upper-case names in the order they were added; every change is written back to the
	/// "FriendNameList" pref and redrawn by ListAllPlayer.
	/// </summary>
	private List<string> friendNameList = new List<string> ();
	string selectedChannelName = "Region";
	ChatChannel selectedChannel;

	public Transform playerNamePanel;
	public Transform chatPanel;
	public Transform allPlayerPanel;
	public string UserName;
	int chatCount = 0;
	/// <summary>
	/// When chatCount reaches 30 the oldest row is removed, so 29 counted rows remain after each
	/// add.
	/// </summary>
	int chatLimit = 30;
	int friendLimit = 30;

	public Scrollbar chatScrollbar;

	/// <summary>
	/// Set by RemoveFriend and read later by MsgBoxYesButton_clicked, so a Yes always confirms the
	/// last name passed to RemoveFriend.
	/// </summary>
	string keepName = string.Empty;

	public ChatClient chatClient;

	/// <summary>
	/// The conduct notice is raised on the first send only, and that send still goes out in the
	/// same call.
	/// </summary>
	bool first_time = true;


	void Start()
	{
		Application.runInBackground = true;
		GlobalPilotProfile._LoadSettings();
		UserName = GlobalPilotProfile.profileCallsign;


		this.chatClient = new ChatClient(this);
		// The app version is the fixed prefix plus the first three characters of gameVersion, so
		// "1.25" gives "abcd1.2"; Substring throws when gameVersion has fewer than three
		// characters.
		this.chatClient.Connect(ChatAppId, "abcd" + Global.gameVersion.Substring(0,3), UserName, null);

		if (PlayerPrefX.GetStringArray ("FriendNameList") != null) {
			string[] saveFriendList = PlayerPrefX.GetStringArray ("FriendNameList");
			this.friendNameList = saveFriendList.ToList<string> ();
		} else {
			Debug.Log ("no friends yet");
		}

		ListAllPlayer ();

	}
		
	void OnApplicationPause(bool pause) {
		if (pause == true) {
			Start ();
		}

	}

	void OnDestroy()
	{
		if (this.chatClient != null)
		{
			this.chatClient.Disconnect();
		}
	}

	void Update()
	{
		// Start stores the callsign without upper-casing it, so a callsign with lower-case letters
		// takes this branch on the first frame and reconnects under the upper-case form.
		if (GlobalPilotProfile.profileCallsign.ToUpper() != UserName)
		{
			this.UserName = GlobalPilotProfile.profileCallsign.ToUpper();
			chatClient.Unsubscribe (new string[] { this.selectedChannelName });
			chatClient.Disconnect();
			chatClient.Connect(ChatAppId, "abcd" + Global.gameVersion.Substring (0, 3), this.UserName, null);
		}


		if (this.chatClient != null)
		{
			this.chatClient.Service (); // make sure to call this regularly! it limits effort internally, so calling often is ok!
		}

	}


	#region BigCallMessageBox
	void MessageBoxCall(string s)
	{
		this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
		this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, s);
		this.SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject);
	}

	void MessageErrorBoxCall(string s)
	{
		this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, s);
		this.SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject);
	}
	#endregion



	/// <summary>
	/// Takes an upper-cased name and returns true only when it is not "GUEST", not blank and not
	/// already listed. Each rejection reopens the add prompt and then raises the error box.
	/// </summary>
	bool CheckInput(string chk)
	{
		if (chk == "GUEST")
		{
			AddPlayerButtonClicked();
			MessageErrorBoxCall ("Error: Can't add Guest");
			return false;
		}
			
		if (ConsistsOfWhiteSpace(chk))
		{
			AddPlayerButtonClicked();
			MessageErrorBoxCall ("Error: Please enter text");
			return false;
		}


		// Find returns null when the name is absent, and chk is never null here, so this holds
		// only for an exact duplicate.
		if (chk == friendNameList.Find(friendName => friendName == chk))
		{
			AddPlayerButtonClicked();
			MessageErrorBoxCall ("Error: You already added that name");
			return false;
		}
		return true;
	}
	public void AddPlayerButtonClicked()
	{
		this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, followPlayerMessage);
		this.SendMessageUpwards(MessageBoxCaller.MessageBoxInput, this.gameObject);
	}
	public void ListAllPlayer(){
		Transform parentTransform = this.playerNamePanel;
		foreach (Transform child in parentTransform.transform){
			Destroy (child.gameObject);
		}

		foreach(string name in friendNameList){
			GameObject followButton = Instantiate (followedButtonPrefab) as GameObject;
			followButton.name = "Follow_Button_" + name;
			followButton.GetComponentInChildren<Text>().text = name; 


			FollowedPlayerInfo followInfo = followButton.GetComponent<FollowedPlayerInfo> ();
			// The handler reads the label at click time, so it removes whatever name the button
			// shows then.
			followInfo.removePlayer.onClick.AddListener (() => RemoveFriend (followButton.GetComponentInChildren<Text>().text));

			followInfo.playerButton.gameObject.SetActive (false);

			followButton.transform.SetParent (parentTransform, false);

		}
	}

	public void GetPlayerNameClicked(string name)
	{
		this.privateNameInputText.text = string.Empty;
		this.privateNameInputText.text = name;
	}




	/// <summary>
	/// On success it stores the upper-cased name, saves the list, calls OnConnected to re-send
	/// every name with AddFriends, redraws the rows and passes the name to OnStatusUpdate with the
	/// literal status 2.
	/// </summary>
	public void MsgBoxOKInputButton_clicked(string followName)
	{
		string upper = followName.ToUpper ();


		// PlayerPrefX gives an empty array, never null, when nothing is saved, so the first add
		// works. The Count <= friendLimit test admits an add at 30 names, so the list can
		// reach 31.
		if (PlayerPrefX.GetStringArray ("FriendNameList") != null && friendNameList.Count <= friendLimit && CheckInput(upper))
		{
			MessageBoxCall ("You are now following '" + upper + "'");
			friendNameList.Add (upper);
			string[] saveFriendList = friendNameList.ToArray ();
			PlayerPrefX.SetStringArray ("FriendNameList", saveFriendList);

			OnConnected ();
			ListAllPlayer ();

			OnStatusUpdate (upper, 2, false, null);
		}
		else if (friendNameList.Count > friendLimit)
		{
			this.SendMessageUpwards(MessageBoxCaller.MessageBoxError, "Error: You have maximum amount of players added");
		} 
	}

	/// <summary>
	/// Find matches only a listed name, so an empty keepName before any RemoveFriend call ends in
	/// the error box. On success the list is saved, the rows are redrawn and OnConnected re-sends
	/// the remaining names.
	/// </summary>
	public void MsgBoxYesButton_clicked()
	{
		if(keepName == friendNameList.Find(friendName => friendName == keepName))
		{ 
			friendNameList.Remove (keepName);
			string[] saveFriendList = friendNameList.ToArray ();
			PlayerPrefX.SetStringArray ("FriendNameList", saveFriendList);
			MessageBoxCall ("Successfully removed");
			ListAllPlayer ();
			OnConnected ();
		}
		else
		{
			MessageBoxCall ("Error: You do not have that name on your friend list");
		}
	}

	/// <summary>
	/// When both the private-name field and the text are non-blank, the text is wrapped as "/pm
	/// name text"; otherwise the raw text is used and may itself start with "/pm". A line is
	/// private when its first space-separated token is "/pm" and it has at least three tokens. The
	/// callsign is filtered before the typed text, and the input is cleared on every path.
	/// </summary>
	public void SendButtonClicked()
	{
		if (first_time == true) {
			first_time = false;
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.yellow);
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please keep the Lobby Chat free of offensive languages.\nReported violators will be suspended and lose all game data.");
			this.SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
		}

		InputField inputF = this.inputText.GetComponentInParent<InputField> ();

		bool messageMode = false;

		string privateMessage = string.Empty;

		string inputString = string.Empty;
		string[] buildInputTextLenght;

		// Example: name "ACE" and text "hi there" give "/pm ACE hi there", four tokens, sent
		// privately to "ACE".
		if (!ConsistsOfWhiteSpace (privateNameInputText.text) && !ConsistsOfWhiteSpace (this.inputText.text)) {
			inputString = "/pm " + privateNameInputText.text + " " + this.inputText.text;
			buildInputTextLenght = inputString.Split (' ');
		} else {
			inputString = inputText.text;
			buildInputTextLenght = inputText.text.Split (' ');
		}

		// A bare "/pm ACE" has only two tokens, so it is published to the channel as ordinary
		// text.
		if (buildInputTextLenght [0] == "/pm" && buildInputTextLenght.Length > 2) {
			messageMode = true;	
		}



		if (Crosstales.BWF.BWFManager.Contains (GlobalPilotProfile.profileCallsign, ManagerMask.All)) {

			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Your callsign contains prohibited words. Please change your callsign!");
			this.SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
			inputF.text = string.Empty;
		}

		else if (Crosstales.BWF.BWFManager.Contains (inputText.text, ManagerMask.All)) {

			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "You've violiated the game chat rules! You will be suspended if this action is repeated!");
			this.SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
			inputF.text = string.Empty;
		} else {
			if (!ConsistsOfWhiteSpace (this.inputText.text) && !messageMode) {
				this.chatClient.PublishMessage (this.selectedChannelName, this.inputText.text);
			} else if (messageMode) {

				// The target is the second token, so a private name containing spaces is cut at
				// its first word; the whole wrapped string, prefix included, is sent as the
				// message body.
				privateMessage = buildInputTextLenght [1];
				this.chatClient.SendPrivateMessage (privateMessage, inputString);
			}
			inputF.text = string.Empty;
		}

	}
		
	void RemoveFriend(string name)
	{
		this.keepName = name;
		Debug.Log ("testing remove friend" + name);

		removeNameMessage = "Are you sure you want to remove " + name + "?";
		this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, removeNameMessage);
		this.SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject);
	}

	/// <summary>
	/// True for an empty string or one of only space characters; tabs and line breaks count as
	/// content, and null throws.
	/// </summary>
	public bool ConsistsOfWhiteSpace(string s)
	{
		foreach (char c in s)
		{
			if (c != ' ')
				return false;
		}
		return true;
	}

	#region Implementation Ichat
	public void OnConnected()
	{
		this.chatClient.Subscribe(new string[] { this.selectedChannelName }, HistoryLengthToFetch);

		this.chatClient.AddFriends (friendNameList.ToArray ());
		this.chatClient.SetOnlineStatus (ChatUserStatus.Online); // You can set your online state (without a mesage).
	}

	public void OnDisconnected()
	{
	}

	public void OnChatStateChange(ChatState state)
	{
		// use OnConnected() and OnDisconnected()
	}

	public void OnSubscribed(string[] channels, bool[] results)
	{
	}


	public void ChatSendMessage(string message)
	{
		this.chatClient.PublishMessage(this.selectedChannelName, message);
	}

	public void OnUnsubscribed(string[] channels)
	{
	}

	public void KeepChatLimit(){
		GameObject.Destroy(this.chatPanel.GetChild (0).gameObject);
		chatCount--;
	}

	//this is where all the message come
	public void OnGetMessages(string channelName, string[] senders, object[] messages)
	{
		string msg = "";
		for (int i = 0; i < senders.Length; i++) {
			msg += senders [i] + ": " + messages [i] + "\n";
		}
		GameObject sc = Instantiate (chatTextPrefab) as GameObject;
		sc.GetComponent<Text> ().text = msg;
		sc.transform.SetParent (chatPanel, false);
		miniChatText.text = msg;
		chatCount++;
		if (chatCount >= chatLimit) {
			KeepChatLimit ();
		}

	}

	public void OnPrivateMessage(string sender, object message, string channelName)
	{
		// Shows the newest message stored in that private channel rather than the message
		// argument.
		ChatChannel chatC = chatClient.PrivateChannels[channelName];
		string lastMessage = (string)chatC.Messages[chatC.Messages.Count - 1];
		string[] buildMessage = lastMessage.Split (' ');
		int lengthRemove = 0;
		GameObject sc = Instantiate (chatTextPrefab) as GameObject;
		sc.GetComponent<Text> ().color = Color.gray;
		if (sender == UserName) {
			
			if (buildMessage [0] == "/pm" && buildMessage.Length > 2) {
				// Strips "/pm", the target and two spaces: for "/pm ACE hi there" that is 3 + 3 +
				// 2 = 8 characters, leaving "hi there". Own lines read "name: [to ACE] hi there",
				// others "[sender]: hi there".
				lengthRemove = buildMessage [0].Length + buildMessage [1].Length + 2;
				sc.GetComponent<Text> ().text = sender + ": [to " + buildMessage [1] + "] " + lastMessage.Remove (0, lengthRemove);
			} 
			else
			{
				sc.GetComponent<Text> ().text = lastMessage;
			}

		} else {
			if (buildMessage [0] == "/pm" && buildMessage.Length > 2) {
				lengthRemove = buildMessage [0].Length + buildMessage [1].Length + 2;
				sc.GetComponent<Text> ().text = "[" + sender + "]: " + lastMessage.Remove (0, lengthRemove);
			}
			else
			{
				sc.GetComponent<Text> ().text = lastMessage;
			}
		

		}
		sc.transform.SetParent (chatPanel, false);
		miniChatText.text = lastMessage;
		chatCount++;
		if (chatCount >= chatLimit) {
			KeepChatLimit ();
		}
		GetComponent<AudioSource>().Play ();

	}

	public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
	{
		if (status == ChatUserStatus.Offline)
		{
			UpdateFollowedPlayerList (user, Color.gray);
		}
		if (status == ChatUserStatus.Online)
		{
			UpdateFollowedPlayerList (user, Color.green);
		}

	}

	/// <summary>
	/// Only direct children named "Text" of the matched button are updated, and their label is set
	/// to user as well.
	/// </summary>
	void UpdateFollowedPlayerList(string user, Color textColor){
		for (int i = 0; i < this.playerNamePanel.childCount; ++i) {
			
			var childNames = this.playerNamePanel.GetChild (i);
			// Matches the whole name, so "ACE" does not match "Follow_Button_ACEX". The first match
			// wins.
			if (childNames.name == "Follow_Button_" + user) {
				
				for (int j = 0; j < childNames.childCount; j++) {
					if (childNames.GetChild (j).name == "Text") {
						childNames.GetChild (j).GetComponent<Text> ().text = user;
						childNames.GetChild (j).GetComponent<Text> ().color = textColor;
					}
				}
				break;
			}
		}
	}

	#endregion


	public void ReportOffensive(){
		this.SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.yellow);
		this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "To report offensive player, take screenshot of the chat (lobby or in-game) \nand send it to support@flightgame.example, \nwe will suspend violator's accounts.");
		this.SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
	} 
}
