/*
 * Screens each outgoing chat line through three filters in order before broadcasting it with
 * SendChatForReal, and stops the game on the client whose player ID matches a ban RPC.
 */
using UnityEngine;
using System.Collections;
using Crosstales.BWF;
using System;

public class PlayerBanController : Photon.MonoBehaviour {

	public static string badwords = "";
	public GameObject FlightEnvironment;

	private IEnumerator ChatMessageEntered (string chatText) {
		// A zero-second wait makes the processing start after a yield.
		yield return new WaitForSeconds(0f);

		chatText = ban_player_command (chatText);
		// A line dropped by the word filter becomes empty and is still broadcast; the "clr" check
		// that follows then sees nothing.
		chatText = bad_word_monitor (chatText);
		chatText = convienceCommandMonitor (chatText);

		//Send chat message
		BroadcastMessage ("SendChatForReal", chatText);
		
	}
		

	string convienceCommandMonitor (string chatText) {
		// Matches "clr" anywhere in the line, in any case, clears the chat and drops the text.
		if (chatText.ToLower().Contains ("clr")) {
			BroadcastMessage ("ClearChat");
			return "";
		} else {
			return chatText;
		}
	}

	string bad_word_monitor (string chatText) {

		if (BWFManager.Contains (chatText)) {
			BroadcastMessage ("AddMessage", "You have entered a prohibited word.");
			BroadcastMessage ("AddMessage", "You will be banned if this action is repeated.");
			return "";
		} else {
			return chatText;
		}

	}

	string ban_player_command (string chatText) {
		return chatText;
	}


	[RPC]
	void RPC_Ban (int ban_player_id) {

		// Every client receives the RPC, but only the one whose player ID matches stops its game.
		if (PhotonNetwork.player.ID==ban_player_id) {
			FlightEnvironment.BroadcastMessage ("GameStop");
		}

	}
}
