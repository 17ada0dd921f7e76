/*
 * Shows Photon room chat and sends it over the network. A tap on "tapChat" opens the on-screen
 * keyboard, and Update picks up the finished text. SendChat hands that text to ChatMessageEntered
 * receivers on this GameObject and its children. SendChatForReal sends it to every client as an
 * RPC tagged with the sender's side. Each receiver filters the message by side, trims it, and
 * AddMessage keeps only the last six lines in the UI Text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatBraretia : Photon.MonoBehaviour
{
    public Text chatText;
	/// <summary>
	/// Holds at most six lines; AddMessage drops the oldest first.
	/// </summary>
	public List<string> messages = new List<string>();
	
	float chatHeight;
	float lastUnfocusTime;

	GUIStyle guiStyleChatView;
	GUIStyle guiStyleChatTextInput;
	string chatInput = string.Empty;
	int msgMaxLen = 60;

	Font font;

	TouchScreenKeyboard keyboard;
	
	void Start()
	{
		
	}

	void PhotonNetworkJoinedRoom()
	{
		// The help lines appear only in an online room in Unlimited mode.
		if (!PhotonNetwork.offlineMode && Global.onlineMode == Global.OnlineMode.Unlimited)
		{
			AddMessage("To chat with ALL people on both side,");
			AddMessage("include a period (.) in your sentence.");
			AddMessage("Enter \"clr\" to empty chat box.");
		}
	}

	void Update()
	{
        if (keyboard != null && keyboard.done && !keyboard.wasCanceled)
        {
            chatInput = keyboard.text;
            // Clearing the keyboard here means a finished entry is read once, not again on every
            // frame.
            keyboard = null;
            SendChat(PhotonTargets.All);
        }
		
	}

	public void TouchTap(string source)
	{
		if (PhotonNetwork.offlineMode) return;
		
		if (source == "tapChat")
		{
			keyboard = TouchScreenKeyboard.Open(chatInput);
		}
	}
	
	void SendChat(PhotonTargets target)
	{
		if (chatInput != string.Empty)
		{
			// Nothing goes over the network here; the text only reaches ChatMessageEntered
			// receivers. chatInput is reset whether or not anything was sent.
			BroadcastMessage("ChatMessageEntered", chatInput);
		}
		chatInput = string.Empty;
	}

	void SendChatForReal(string chatInput)
	{
		if (chatInput != string.Empty)
		{
			// The sender's side goes with the text so that each receiver can filter it.
			photonView.RPC("RPC_SendChatMessage", PhotonTargets.All, chatInput, Global.playerSide);
		}
	}

	[RPC]
	void RPC_SendChatMessage(string text, int mySide, PhotonMessageInfo info)
	{
		// Any text with a period reaches every side and gets an "[ALL]: " prefix. Other text is
		// dropped when the sender's side differs from the local one.
		if (text.Contains("."))
		{
			text = "[ALL]: " + text;
		} else
		{
			if (mySide != Global.playerSide) return;
		}

		// The cut comes after the prefix, so "[ALL]: " counts toward the 60 characters; a
		// 70-character message keeps its first 60.
		if (text.Length > msgMaxLen)
		{
			text = text.Substring(0, msgMaxLen);
		}
		AddMessage("[" + info.sender + "(" + info.sender.ID.ToString() +")] " + text);
	}

	public void AddMessage(string text)
	{
		GetComponent<AudioSource>().Play();
		messages.Add(text);
		if (messages.Count > 6)
		{
			messages.RemoveAt(0);
		}
		chatText.text = string.Empty;
		for (int i = 0; i < messages.Count; i++)
		{
			chatText.text += messages[i] + "\n";
		}

		// Keeps only the tail, so a 300-character log becomes Substring(60, 240).
		if (chatText.text.Length >= 240)
		{
			chatText.text = chatText.text.Substring(chatText.text.Length - 240, 240);
		}
	}

	public void ClearChat()
	{
		messages.Clear();
		chatText.text = string.Empty;
	}
	
	void OnLeftRoom()
	{
		// Disabling the component stops Update from polling the keyboard while out of a room.
		this.enabled = false;
	}

	void OnJoinedRoom()
	{
		this.enabled = true;
	}

	void OnCreatedRoom()
	{
		this.enabled = true;
	}

}
