/*
 * Sends this player's microphone audio over Photon to same-side teammates who have voice chat on,
 * and plays back audio received from them. Turning voice chat on or off publishes an
 * "enableVoiceChat" player property and tells the other clients to rebuild their receiver lists.
 * The receiver list is cached and rebuilt only on the next talk press after a player joins, leaves
 * or changes their setting. Incoming packets go to one playback object per sender ID, and a text
 * label shows who is talking.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using VoiceChat;
using ExitGames.Client.Photon;

namespace VoiceChat.Networking.Legacy
{
	public class VoiceChatManager : Photon.MonoBehaviour
	{
		public ArrayList receiver_players = new ArrayList ();
		public AudioSource bgMusicAudioSource;
		private bool isChanged = true;
		public GameObject voiceChatPlayerPrefab;
		public Button button_Talk_mic;
		public Text text_sender_name;
		
		/// <summary>
		/// Maps a sender's player ID to the VoiceChatPlayer that plays that sender's audio.
		/// </summary>
		public System.Collections.Hashtable voiceChatPlayers;
		ExitGames.Client.Photon.Hashtable properties;
		VoiceChatPlayer player;

		void Start ()
		{
			voiceChatPlayers = new System.Collections.Hashtable ();
			button_Talk_mic.gameObject.SetActive (false);
			// Network ID is fixed at 0 here, so outgoing packets do not identify the sender;
			// receivers tell senders apart by the RPC sender's ID instead.
			VoiceChatRecorder.Instance.NetworkId = Convert.ToByte (0);
			
			if (GlobalGamePlay.enableVoiceChat == 1) {
				TurnOnVoiceChat ();
			}
		}
		
		public void TurnOnVoiceChat ()
		{
			if (VoiceChatRecorder.Instance.IsRecording) {
				return;
			}
			if (!Global.playOnlineMode) {
				return;
			}
			ExitGames.Client.Photon.Hashtable customProp = PhotonNetwork.player.customProperties;
			
			// Peers read this property in SearchReceiverList and add this player as a receiver
			// only when it equals 1.
			if (customProp.ContainsKey ("enableVoiceChat")) {
				customProp ["enableVoiceChat"] = 1;
			} else {
				customProp.Add ("enableVoiceChat", 1);
			}
			PhotonNetwork.player.SetCustomProperties (customProp);
			VoiceChatRecorder.Instance.NewSample += OnNewSample;
			// Always records from the first listed device.
			VoiceChatRecorder.Instance.Device = VoiceChatRecorder.Instance.AvailableDevices [0];
			VoiceChatRecorder.Instance.StartRecording ();
			button_Talk_mic.gameObject.SetActive (true);
			if(PhotonNetwork.connected) {
				// Other clients set their isChanged flag, so their next talk press picks up this
				// player.
				photonView.RPC ("RPC_VoiceChat_OnChanged", PhotonTargets.Others);
			}
		}
		
		public void TurnOffVoiceChat ()
		{
			if (!VoiceChatRecorder.Instance.IsRecording) {
				return;
			}
			
			ExitGames.Client.Photon.Hashtable customProp = PhotonNetwork.player.customProperties;
			
			customProp ["enableVoiceChat"] = 0;
			PhotonNetwork.player.SetCustomProperties (customProp);
			
			photonView.RPC ("RPC_VoiceChat_OnChanged", PhotonTargets.Others);
			
			// Unsubscribes before stopping, so no further packets are sent to the old receivers.
			VoiceChatRecorder.Instance.NewSample -= OnNewSample;
			button_Talk_mic.gameObject.SetActive (false);
			VoiceChatRecorder.Instance.StopRecording ();
		}

		void SearchReceiverList() {
			if (PhotonNetwork.room == null) {
				return;
			}

			receiver_players.Clear();

			foreach (PhotonPlayer p in PhotonNetwork.playerList) {
					if (p.ID != PhotonNetwork.player.ID) {
						properties = p.customProperties;
						// Equals compares boxed values, so a missing key (null) or any value other
						// than the int 1 excludes the player.
						if ((int)properties ["mySide"] == Global.playerSide
							&& Equals(properties["enableVoiceChat"], 1)) {
							receiver_players.Add(p);
						}
					}
			}
		}
		
		public void Buton_TransmitVoice_Press ()
		{
			bgMusicAudioSource.mute = true;
			// A release within the last second must not stop this press.
			CancelInvoke ("SlowRelease");
			// Skipping the rebuild keeps the list from the last press, which stays valid until a
			// join, leave or voice chat change sets isChanged again.
			if (isChanged) {
				isChanged = false;
				SearchReceiverList ();	
			}
			VoiceChatRecorder.Instance.transmit = true;
			for (int i = 0; i < receiver_players.Count; i++) {
				photonView.RPC ("RPC_StartTransmit", (PhotonPlayer) receiver_players[i]);
			}
		}
		
		public void Buton_TransmitVoice_Release ()
		{
			// Music comes back at once, but sending continues for one more second; a new press
			// within that second cancels the stop.
			Invoke ("SlowRelease", 1.0f);
			bgMusicAudioSource.mute = false;
		}
		
		void SlowRelease() {
			VoiceChatRecorder.Instance.transmit = false;
			for (int i = 0; i < receiver_players.Count; i++) {
				photonView.RPC ("RPC_StopTransmit", (PhotonPlayer) receiver_players[i]);
			}
		}
		
		void OnNewSample (VoiceChatPacket packet)
		{
			for (int i = 0; i < receiver_players.Count; i++) {
				photonView.RPC ("RPC_NewSampleArrive", (PhotonPlayer) receiver_players[i], VoiceChat.Utils.Serialize (packet));
			}
		}

		void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
			isChanged = true;
		}

		void OnPhotonPlayerDisconnected(PhotonPlayer player) {
			isChanged = true;
		}
		
		[RPC]
		private void RPC_NewSampleArrive (byte[] data, PhotonMessageInfo info)
		{
			if (voiceChatPlayers.ContainsKey (info.sender.ID)) {
				player = (VoiceChatPlayer)voiceChatPlayers [info.sender.ID];	
			} else {
				GameObject go = (GameObject)Instantiate (voiceChatPlayerPrefab);
				go.transform.parent = this.transform;
				go.transform.localPosition = Vector3.zero;
				player = go.GetComponent<VoiceChatPlayer> ();			
				voiceChatPlayers.Add (info.sender.ID, player);
				// A sender's first packet only creates its player and is not played.
				return;
			}	
			player.OnNewSample (VoiceChat.Utils.Deserialize<VoiceChatPacket> (data));
		}
		
		[RPC]
		private void RPC_StartTransmit (PhotonMessageInfo info)
		{
			text_sender_name.gameObject.SetActive (true);
			text_sender_name.text = "(" + info.sender.ID.ToString() + ") " + info.sender.name;
		}
		
		[RPC]
		private void RPC_StopTransmit (PhotonMessageInfo info)
		{
			// Hides the label only if it still names this sender: if A starts, then B starts and
			// the label shows B, A's stop leaves B's name visible.
			if (("(" + info.sender.ID.ToString() + ") " + info.sender.name) == text_sender_name.text) {
				text_sender_name.gameObject.SetActive (false);
			}
		}
		
		[RPC]
		private void RPC_VoiceChat_OnChanged ()
		{
			isChanged = true;
		}
	}
}
