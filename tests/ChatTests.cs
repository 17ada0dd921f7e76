/*
 * Drives three chat features through a simulated Unity and Photon host: the lobby chat
 * (ChatHandler) inside a MessageBoxCaller, the in-room chat (ChatBraretia) with its
 * PlayerBanController, and push-to-talk voice (VoiceChatManager). Each test first builds its scene
 * with NewLobby, NewRoomChat or NewVoiceChat, and each of these starts with Host.Reset. The test
 * then acts by setting UI fields, invoking button handlers or delivering RPCs, and calls Host.Step
 * or Host.Run so frames and timers actually run. Assertions read back panel children, label text
 * and colour, PlayerPrefX lists and the RPCs that PhotonNetwork.sentToOthers recorded.
 */
using System.Linq;
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using UnityEngine.UI;
using VoiceChat;
using VoiceChat.Networking.Legacy;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ChatTests
{
	/// <summary>
	/// Creates a new GameObject called name, adds a T to it and parents it under parent. The
	/// component is returned so the caller can wire it into a field.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		T c = go.AddComponent<T>();
		go.transform.SetParent(parent.transform);
		return c;
	}

	/// <summary>
	/// Like Child but adds no component, for panels that only hold children.
	/// </summary>
	static Transform Node(GameObject parent, string name)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent.transform);
		return t;
	}

	// The lobby scene: the chat panel sits under the message box, as MessageBoxCaller needs.
	static ChatHandler NewLobby(string callsign, out MessageBoxCaller box)
	{
		// Prefs are wiped so that a follow list or callsign from an earlier test cannot leak in.
		// The callsign is then stored through VelnodexCloud, which is where the tests expect
		// ChatHandler to read its user id.
		Host.Reset();
		PlayerPrefs.DeleteAll();
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		VelnodexCloud.SetString("profileCallsign", callsign);
		Global.gameVersion = "1.25";

		GameObject root = new GameObject("MessageBox");
		// The root stays inactive while every field is wired, so no Awake runs on a half-built
		// object. Activation at the end starts all of them together.
		root.SetActive(false);
		box = root.AddComponent<MessageBoxCaller>();
		box.panel = Node(root, "Panel").gameObject;
		box.txtMessage = box.panel.AddComponent<Text>();
		box.btnOK = Child<Button>(box.panel, "OK");
		box.btnYes = Child<Button>(box.panel, "Yes");
		box.btnNo = Child<Button>(box.panel, "No");
		box.btnCancel = Child<Button>(box.panel, "Cancel");
		box.inputField = Child<InputField>(box.panel, "Input");

		GameObject go = Child<AudioSource>(root, "LobbyChat").gameObject;
		ChatHandler chat = go.AddComponent<ChatHandler>();
		chat.ChatAppId = "chat-app";
		// inputText is the Text inside an InputField, and the bad-word test reads that InputField
		// through GetComponentInParent to check that it was cleared.
		chat.inputText = Child<Text>(Child<InputField>(go, "ChatInput").gameObject, "Text");
		chat.privateNameInputText = Child<InputField>(go, "PrivateName");
		chat.miniChatText = Child<Text>(go, "MiniChat");
		chat.chatPanel = Node(go, "ChatPanel");
		chat.playerNamePanel = Node(go, "PlayerNamePanel");
		// The line prefab needs a Text component because Lines reads one from every child of
		// chatPanel.
		chat.chatTextPrefab = Host.NewPrefab("ChatLine");
		chat.chatTextPrefab.AddComponent<Text>();
		// The follow button's Text child must be named "Text": the tests look up labels by the
		// path Follow_Button_NAME/Text.
		GameObject follow = chat.followedButtonPrefab = Host.NewPrefab("FollowButton");
		FollowedPlayerInfo info = follow.AddComponent<FollowedPlayerInfo>();
		info.playerName = Child<Text>(follow, "Text");
		info.removePlayer = Child<Button>(follow, "Remove");
		info.playerButton = Child<Button>(follow, "Player");
		root.SetActive(true);
		// One step lets start-up run, so the first assertions can already inspect chatClient, for
		// example that it holds the Region channel.
		Host.Step();
		return chat;
	}

	/// <summary>
	/// An empty recipient sends to the public channel, and a name sends a private message to that
	/// player. The step lets the echo reach the panel.
	/// </summary>
	static void Send(ChatHandler chat, string to, string text)
	{
		chat.privateNameInputText.text = to;
		chat.inputText.text = text;
		chat.SendButtonClicked();
		Host.Step();
	}

	/// <summary>
	/// Reads the chat panel's children in order and returns their text. Every child is expected to
	/// carry a Text.
	/// </summary>
	static string[] Lines(ChatHandler chat)
	{
		return chat.chatPanel.Cast<Transform>().Select(t => t.GetComponent<Text>().text).ToArray();
	}

	/// <summary>
	/// Presses the add-player button, types the name into the message box's input field and
	/// confirms with OK, just as a player would.
	/// </summary>
	static void Follow(MessageBoxCaller box, ChatHandler chat, string name)
	{
		chat.AddPlayerButtonClicked();
		box.inputField.text = name;
		box.btnOK.onClick.Invoke();
		Host.Step();
	}

	/// <summary>
	/// The user id and app version are pinned exactly. The first clean line shows up both in the
	/// panel and in the mini chat, and it also brings up the rules reminder. A line with a filtered
	/// word adds no panel line, shows the violation warning and empties the input.
	/// </summary>
	[Fact]
	public void LobbyChatPublishesACleanLineAndBlocksABadWord()
	{
		ChatHandler chat = NewLobby("ACE", out MessageBoxCaller box);
		Assert.Equal("ACE", chat.chatClient.UserId);
		Assert.Equal("abcd1.2", chat.chatClient.AppVersion);
		Assert.True(chat.chatClient.PublicChannels.ContainsKey("Region"));

		Send(chat, "", "hello pilots");
		Assert.Equal(new[] { "ACE: hello pilots\n" }, Lines(chat));
		Assert.Equal("ACE: hello pilots\n", chat.miniChatText.text);
		Assert.StartsWith("Please keep the Lobby Chat free", box.txtMessage.text);

		Send(chat, "", "you shit");
		Assert.Single(Lines(chat));
		Assert.StartsWith("You've violiated the game chat rules", box.txtMessage.text);
		Assert.Equal("", chat.inputText.GetComponentInParent<InputField>().text);
	}

	/// <summary>
	/// A callsign the filter rejects blocks public and private sends alike. The private send does
	/// not even open a private channel.
	/// </summary>
	[Fact]
	public void FlaggedCallsignBlocksEverySend()
	{
		ChatHandler chat = NewLobby("DICK", out MessageBoxCaller box);
		Send(chat, "", "hello");
		Send(chat, "BOB", "hello");
		Assert.Empty(Lines(chat));
		Assert.Empty(chat.chatClient.PrivateChannels);
		Assert.StartsWith("Your callsign contains prohibited words", box.txtMessage.text);
	}

	/// <summary>
	/// Your own private line is shown as "[to BOB]" and the incoming one as "[BOB]:", with its
	/// leading /pm ACE removed. Unlike public lines, neither one ends in a newline. Both messages
	/// are counted in the single channel the test looks up as ACE:BOB.
	/// </summary>
	[Fact]
	public void PrivateMessagesShowWithoutThePmPrefix()
	{
		ChatHandler chat = NewLobby("ACE", out _);
		Send(chat, "BOB", "hi there");
		chat.chatClient.ReceivePrivateMessage("BOB", "/pm ACE roger that");
		Host.Step();
		Assert.Equal(new[] { "ACE: [to BOB] hi there", "[BOB]: roger that" }, Lines(chat));
		Assert.Equal(2, chat.chatClient.PrivateChannels["ACE:BOB"].Messages.Count);
	}

	[Fact]
	public void OldestLineGoesAtThirtyLines()
	{
		ChatHandler chat = NewLobby("ACE", out _);
		for (int i = 1; i <= 31; i++)
		{
			chat.chatClient.ReceiveMessage("Region", "BOB", "line " + i);
			Host.Step();
		}
		string[] lines = Lines(chat);
		Assert.Equal(29, lines.Length);
		Assert.Equal("BOB: line 3\n", lines[0]);
	}

	/// <summary>
	/// The typed name "bob" is stored, listed and shown upper-case as BOB. A new button is green,
	/// and it turns gray after an Offline status. Removing asks for confirmation first; Yes clears
	/// both the saved list and the panel.
	/// </summary>
	[Fact]
	public void FollowedPlayerIsSavedListedColouredAndRemoved()
	{
		ChatHandler chat = NewLobby("ACE", out MessageBoxCaller box);
		Follow(box, chat, "bob");
		Assert.Equal("You are now following 'BOB'", box.txtMessage.text);
		Assert.Equal(new[] { "BOB" }, PlayerPrefX.GetStringArray("FriendNameList"));
		Assert.Contains("BOB", chat.chatClient.Friends);
		Transform button = Assert.Single(chat.playerNamePanel.Cast<Transform>());
		Assert.Equal("Follow_Button_BOB", button.name);
		Text label = button.Find("Text").GetComponent<Text>();
		Assert.Equal(Color.green, label.color);

		chat.chatClient.ReceiveStatusUpdate("BOB", ChatUserStatus.Offline, false, null);
		Host.Step();
		Assert.Equal(Color.gray, label.color);

		button.GetComponent<FollowedPlayerInfo>().removePlayer.onClick.Invoke();
		Assert.Equal("Are you sure you want to remove BOB?", box.txtMessage.text);
		box.btnYes.onClick.Invoke();
		Host.Step();
		Assert.Equal("Successfully removed", box.txtMessage.text);
		Assert.Empty(PlayerPrefX.GetStringArray("FriendNameList"));
		Assert.Empty(chat.playerNamePanel.Cast<Transform>());
	}

	/// <summary>
	/// BOBBY starts with BOB, so an Offline status for BOB must only change the button whose name
	/// matches exactly. BOBBY's label must come through unchanged.
	/// </summary>
	[Fact]
	public void StatusOfANameRecoloursOnlyItsOwnButton()
	{
		ChatHandler chat = NewLobby("ACE", out MessageBoxCaller box);
		Follow(box, chat, "bobby");
		Follow(box, chat, "bob");
		chat.chatClient.ReceiveStatusUpdate("BOB", ChatUserStatus.Offline, false, null);
		Host.Step();
		Assert.Equal("BOBBY", chat.playerNamePanel.Find("Follow_Button_BOBBY/Text").GetComponent<Text>().text);
		Assert.Equal(Color.gray, chat.playerNamePanel.Find("Follow_Button_BOB/Text").GetComponent<Text>().color);
	}

	/// <summary>
	/// Guest is refused even when typed lower-case, and a name of only spaces counts as blank.
	/// Duplicates are detected regardless of case. Errors are shown in red, and the list still
	/// holds one BOB.
	/// </summary>
	[Fact]
	public void FollowRefusesGuestBlankAndAFollowedName()
	{
		ChatHandler chat = NewLobby("ACE", out MessageBoxCaller box);
		Follow(box, chat, "guest");
		Assert.Equal("Error: Can't add Guest", box.txtMessage.text);
		Follow(box, chat, "  ");
		Assert.Equal("Error: Please enter text", box.txtMessage.text);
		Follow(box, chat, "bob");
		Follow(box, chat, "Bob");
		Assert.Equal("Error: You already added that name", box.txtMessage.text);
		Assert.Equal(Color.red, box.txtMessage.color);
		Assert.Equal(new[] { "BOB" }, PlayerPrefX.GetStringArray("FriendNameList"));
	}

	/// <summary>
	/// After a further step, a lower-case callsign is expected to be chatting as ACE, with the same
	/// app version that an upper-case callsign gets.
	/// </summary>
	[Fact]
	public void LowerCaseCallsignReconnectsWithTheSameAppVersion()
	{
		ChatHandler chat = NewLobby("ace", out _);
		Host.Step();
		Assert.Equal("ACE", chat.chatClient.UserId);
		Assert.Equal("abcd1.2", chat.chatClient.AppVersion);
		Assert.True(chat.chatClient.CanChat);
	}

	/// <summary>
	/// The pause message is sent through Unity's SendMessage. The panel must still hold one button
	/// afterwards, and a later follow must append CAT without adding a second BOB.
	/// </summary>
	[Fact]
	public void PauseDoesNotDuplicateFollowedPlayers()
	{
		ChatHandler chat = NewLobby("ACE", out MessageBoxCaller box);
		Follow(box, chat, "bob");
		chat.SendMessage("OnApplicationPause", true);
		Host.Step();
		Assert.Single(chat.playerNamePanel.Cast<Transform>());
		Follow(box, chat, "cat");
		Assert.Equal(new[] { "BOB", "CAT" }, PlayerPrefX.GetStringArray("FriendNameList"));
	}

	// A room joined online as ACE (player 1) on side 1.
	static void JoinRoom()
	{
		// The local player is ACE on side 1. The room is created after the connect step, for at
		// most 8 players.
		Host.Reset();
		Global.playerSide = 1;
		PhotonNetwork.playerName = "ACE";
		PhotonNetwork.ConnectUsingSettings("1.0");
		Host.Step();
		PhotonNetwork.CreateRoom("Room", true, true, 8);
		Host.Step();
	}

	// The in-room chat object: the ban controller filters what ChatBraretia hands down.
	static ChatBraretia NewRoomChat()
	{
		JoinRoom();
		GameObject go = new GameObject("Chat");
		go.SetActive(false);
		// PhotonView is added before ChatBraretia so that photonView resolves. FlightEnvironment
		// is set before activation; the ban test later attaches its recorder to that object.
		go.AddComponent<PhotonView>();
		go.AddComponent<AudioSource>();
		ChatBraretia chat = go.AddComponent<ChatBraretia>();
		chat.chatText = Child<Text>(go, "ChatText");
		go.AddComponent<PlayerBanController>().FlightEnvironment = new GameObject("FlightEnv");
		go.SetActive(true);
		Host.Step();
		return chat;
	}

	static void Type(ChatBraretia chat, string text)
	{
		// The "tapChat" tap opens the simulated on-screen keyboard. Marking it done with text,
		// then running 0.1 s, lets the chat pick up the typed line.
		chat.SendMessage("TouchTap", "tapChat");
		TouchScreenKeyboard.lastOpened.text = text;
		TouchScreenKeyboard.lastOpened.done = true;
		Host.Run(0.1f);
	}

	/// <summary>
	/// Returns the arguments of each chat RPC sent to others, in the order they were sent.
	/// </summary>
	static object[][] SentLines()
	{
		return PhotonNetwork.sentToOthers.Where(r => r.method == "RPC_SendChatMessage").Select(r => r.args).ToArray();
	}

	/// <summary>
	/// The RPC carries the text and the sender's side, here 1. The local copy is formatted as
	/// [name(number)] text, and the text box ends each line with a newline.
	/// </summary>
	[Fact]
	public void TypedLineGoesToTheRoom()
	{
		ChatBraretia chat = NewRoomChat();
		Type(chat, "hello");
		Assert.Equal(new object[] { "hello", 1 }, Assert.Single(SentLines()));
		Assert.Equal("[ACE(1)] hello", chat.messages.Last());
		Assert.Equal("[ACE(1)] hello\n", chat.chatText.text);
	}

	/// <summary>
	/// The first side-2 line is expected to be dropped and the second to be shown tagged [ALL]. Six
	/// side-1 lines then make seven in total, so the oldest (the [ALL] line) is removed and "mate
	/// 1" comes first. The bracketed number stays 2 even for lines sent with side 1, so it follows
	/// the sender, not the side argument.
	/// </summary>
	[Fact]
	public void ReceiversKeepTheLastSixLinesOfTheirSide()
	{
		ChatBraretia chat = NewRoomChat();
		PhotonPlayer bob = PhotonNetwork.AddRemotePlayer("BOB");
		PhotonView view = chat.photonView;
		PhotonNetwork.DeliverRpc(view, "RPC_SendChatMessage", new object[] { "enemy only", 2 }, bob);
		Assert.Empty(chat.messages);
		PhotonNetwork.DeliverRpc(view, "RPC_SendChatMessage", new object[] { "hi all.", 2 }, bob);
		Assert.Equal("[BOB(2)] [ALL]: hi all.", Assert.Single(chat.messages));
		for (int i = 1; i <= 6; i++)
			PhotonNetwork.DeliverRpc(view, "RPC_SendChatMessage", new object[] { "mate " + i, 1 }, bob);
		Assert.Equal(6, chat.messages.Count);
		Assert.Equal("[BOB(2)] mate 1", chat.messages[0]);
	}

	/// <summary>
	/// A prohibited word yields two local warning lines. "clr" wipes both the list and the text.
	/// Neither of these inputs is sent to the room.
	/// </summary>
	[Fact]
	public void BadWordIsWarnedAndClrClearsAndNeitherIsSent()
	{
		ChatBraretia chat = NewRoomChat();
		Type(chat, "you shit");
		Assert.Equal(new[] { "You have entered a prohibited word.", "You will be banned if this action is repeated." }, chat.messages);
		Type(chat, "clr");
		Assert.Empty(chat.messages);
		Assert.Equal("", chat.chatText.text);
		Assert.Empty(SentLines());
	}

	/// <summary>
	/// Counts the GameStop messages that reach the flight environment object.
	/// </summary>
	class GameStopRecorder : MonoBehaviour
	{
		public int stops;
		void GameStop() { stops++; }
	}

	/// <summary>
	/// A ban naming BOB's ID leaves the local game running. A ban naming the local player's ID
	/// stops it exactly once.
	/// </summary>
	[Fact]
	public void BanStopsOnlyTheNamedPlayer()
	{
		ChatBraretia chat = NewRoomChat();
		GameStopRecorder env = chat.GetComponent<PlayerBanController>().FlightEnvironment.AddComponent<GameStopRecorder>();
		PhotonPlayer bob = PhotonNetwork.AddRemotePlayer("BOB");
		PhotonNetwork.DeliverRpc(chat.photonView, "RPC_Ban", new object[] { bob.ID }, bob);
		Assert.Equal(0, env.stops);
		PhotonNetwork.DeliverRpc(chat.photonView, "RPC_Ban", new object[] { PhotonNetwork.player.ID }, bob);
		Assert.Equal(1, env.stops);
	}

	static VoiceChatManager NewVoiceChat()
	{
		JoinRoom();
		// Online mode and voice chat are switched on before activation. The test then expects
		// enableVoiceChat = 1 to be published on the local player and the talk button to be shown.
		Global.playOnlineMode = true;
		GlobalGamePlay.enableVoiceChat = 1;
		GameObject go = new GameObject("VoiceChat");
		go.SetActive(false);
		go.AddComponent<PhotonView>();
		VoiceChatManager voice = go.AddComponent<VoiceChatManager>();
		voice.bgMusicAudioSource = new GameObject("Music").AddComponent<AudioSource>();
		voice.button_Talk_mic = Child<Button>(go, "TalkButton");
		voice.text_sender_name = Child<Text>(go, "SenderName");
		voice.voiceChatPlayerPrefab = Host.NewPrefab("VoiceChatPlayer");
		voice.voiceChatPlayerPrefab.AddComponent<VoiceChatPlayer>();
		go.SetActive(true);
		Host.Step();
		return voice;
	}

	/// <summary>
	/// Adds a remote player with a mySide property. A negative voice value leaves enableVoiceChat
	/// unset, to model a player who has never published that setting.
	/// </summary>
	static PhotonPlayer Player(string name, int side, int voice)
	{
		PhotonPlayer p = PhotonNetwork.AddRemotePlayer(name);
		Hashtable props = new Hashtable { { "mySide", side } };
		if (voice >= 0)
			props["enableVoiceChat"] = voice;
		p.SetCustomProperties(props);
		return p;
	}

	/// <summary>
	/// Returns the target player of each recorded RPC with this method name.
	/// </summary>
	static PhotonPlayer[] SentTo(string method)
	{
		return PhotonNetwork.sentToOthers.Where(r => r.method == method).Select(r => r.targetPlayer).ToArray();
	}

	/// <summary>
	/// Only MATE (same side, voice 1) is addressed. ENEMY is on the other side and QUIET has voice
	/// 0. Pressing mutes the music; after release and 1.1 s, stop is sent, recording ends and the
	/// music returns. A second press 0.5 s after a release must not be cut off by that earlier
	/// release.
	/// </summary>
	[Fact]
	public void PushToTalkSendsSamplesToTeammatesWithVoiceOn()
	{
		VoiceChatManager voice = NewVoiceChat();
		Assert.Equal(1, PhotonNetwork.player.customProperties["enableVoiceChat"]);
		Assert.True(voice.button_Talk_mic.gameObject.activeSelf);
		PhotonPlayer mate = Player("MATE", 1, 1);
		Player("ENEMY", 2, 1);
		Player("QUIET", 1, 0);

		voice.Buton_TransmitVoice_Press();
		Assert.True(voice.bgMusicAudioSource.mute);
		VoiceChatRecorder.Instance.TestFeedPacket(new VoiceChatPacket { Length = 3, Data = new byte[] { 1, 2, 3 } });
		voice.Buton_TransmitVoice_Release();
		Host.Run(1.1f);

		Assert.Equal(new[] { mate }, SentTo("RPC_StartTransmit"));
		Assert.Equal(new[] { mate }, SentTo("RPC_NewSampleArrive"));
		Assert.Equal(new[] { mate }, SentTo("RPC_StopTransmit"));
		Assert.False(VoiceChatRecorder.Instance.transmit);
		Assert.False(voice.bgMusicAudioSource.mute);

		voice.Buton_TransmitVoice_Release();
		Host.Run(0.5f);
		voice.Buton_TransmitVoice_Press();   // pressed again within the second
		Host.Run(1f);
		Assert.True(VoiceChatRecorder.Instance.transmit);
	}

	/// <summary>
	/// Start shows the sender as "(id) NAME". Samples create one VoiceChatPlayer child, stored
	/// under the sender's ID, which counts the packets it gets. Stop hides the name again.
	/// </summary>
	[Fact]
	public void ReceivedSamplesReachAPlayerObjectAndTheSenderIsNamed()
	{
		VoiceChatManager voice = NewVoiceChat();
		PhotonPlayer mate = Player("MATE", 1, 1);
		PhotonView view = voice.photonView;
		byte[] sample = VoiceChat.Utils.Serialize(new VoiceChatPacket { Length = 2, Data = new byte[] { 7, 8 } });

		PhotonNetwork.DeliverRpc(view, "RPC_StartTransmit", null, mate);
		Assert.True(voice.text_sender_name.gameObject.activeSelf);
		Assert.Equal("(" + mate.ID + ") MATE", voice.text_sender_name.text);
		for (int i = 0; i < 3; i++)
			PhotonNetwork.DeliverRpc(view, "RPC_NewSampleArrive", new object[] { sample }, mate);
		VoiceChatPlayer player = Assert.Single(voice.GetComponentsInChildren<VoiceChatPlayer>());
		Assert.Same(player, voice.voiceChatPlayers[mate.ID]);
		Assert.True(player.PacketsReceived > 0);
		PhotonNetwork.DeliverRpc(view, "RPC_StopTransmit", null, mate);
		Assert.False(voice.text_sender_name.gameObject.activeSelf);
	}

	/// <summary>
	/// A teammate without the voice property comes before MATE in the player list. The press must
	/// still reach MATE and start transmitting.
	/// </summary>
	[Fact]
	public void TeammateWithoutVoiceSettingDoesNotStopTheReceiverList()
	{
		VoiceChatManager voice = NewVoiceChat();
		Player("NEW", 1, -1);
		PhotonPlayer mate = Player("MATE", 1, 1);
		voice.Buton_TransmitVoice_Press();
		Assert.Equal(new[] { mate }, SentTo("RPC_StartTransmit"));
		Assert.True(VoiceChatRecorder.Instance.transmit);
	}
}
