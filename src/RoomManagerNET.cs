/*
 * Relays game events between players through Photon RPCs and a chat panel. Local events such as
 * ejections, kills, catapult actions and animation cues arrive as method calls and are sent with
 * photonView.RPC to other clients, usually including this one. Each receiving RPC method then
 * rebroadcasts the event as a Unity message to child components or posts chat text. In offline
 * mode most senders call the handler or BroadcastMessage directly, while ejection, landing and
 * wave-sync events are not sent. Kill reports carry a unit type code that the receiver maps to a
 * GlobalGameSession counter, saved after each credit.
 */
using UnityEngine;

public class RoomManagerNET : Photon.MonoBehaviour {

	/// <summary>
	/// Receives AddMessage for join, leave, ejection and reported text lines, so it must be
	/// assigned or those calls throw.
	/// </summary>
	public ChatBraretia chatBraretia;

	// Use this for initialization
	void Start () {
	
	}


	/// <summary>
	/// Besides the chat line, the new player is passed to children as PhotonPlayerConnected, and a
	/// missing receiver is allowed.
	/// </summary>
	void OnPhotonPlayerConnected(PhotonPlayer newPlayer){
		Debug.Log ("OnPhotonPlayerConnected");
		chatBraretia.AddMessage (newPlayer.name + " joined.");
		BroadcastMessage ("PhotonPlayerConnected", newPlayer,SendMessageOptions.DontRequireReceiver);
	}
	
	void OnPhotonPlayerDisconnected(PhotonPlayer leftPlayer){
		Debug.Log ("OnPhotonPlayerDisconnected");
		chatBraretia.AddMessage (leftPlayer.name + " left.");
	}


	/// <summary>
	/// Targets All so this client also shows its own ejection line.
	/// </summary>
	void PlayerEjected(){
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_PlayerEjected", PhotonTargets.All, PhotonNetwork.player);
		}
	}


	void PlayerParachuteLanded(){
		if (!PhotonNetwork.offlineMode) {
			// The side is sent along so receivers can drop the message unless they are on the same
			// side.
			photonView.RPC ("RPC_PlayerParachuteLanded", PhotonTargets.All, PhotonNetwork.player, Global.playerSide);
		}
	}

	/// <summary>
	/// The pilot object is destroyed locally before the side is sent, and only same-side clients
	/// show the rescue text.
	/// </summary>
	void PilotRescued(GameObject goPilot){
		Destroy (goPilot);
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_PilotRescued", PhotonTargets.All, Global.playerSide);
		} else {
			RPC_PilotRescued(Global.playerSide);
		}
	}

	/// <summary>
	/// Sent only while connected, with the text built here from the local player's name.
	/// </summary>
	void PlayerCrashedReport(){
		if (PhotonNetwork.connected) {
			photonView.RPC ("RPC_ReportText", PhotonTargets.All, PhotonNetwork.player.name + " crashed!");
		}
	}

	/// <summary>
	/// Code -1 marks a friendly kill. Offline, the argument is ignored and the local player is both
	/// victim and credit, so the local counter rises and no frag line appears because the IDs
	/// match.
	/// </summary>
	void FRIENDLY_kill_report(PhotonPlayer creditToPlayer){
		//broadcast to all
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer,-1);
		} else {
			RPC_ReportKillCreditTo (PhotonNetwork.player, PhotonNetwork.player, -1);
		}
	}

	/// <summary>
	/// Uses the separate assist handler, which ignores the unit type code of 1.
	/// </summary>
	void ASSIST_kill_report(PhotonPlayer creditToPlayer){
		//broadcast to all
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_ReportKillAssistTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 1);
		} else {
			RPC_ReportKillAssistTo (PhotonNetwork.player, PhotonNetwork.player, 1);
		}
	}

	/// <summary>
	/// Air kills use code 1.
	/// </summary>
	void AIR_kill_report(PhotonPlayer creditToPlayer){
		//broadcast to all
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 1);
		} else {
			RPC_ReportKillCreditTo (PhotonNetwork.player, PhotonNetwork.player, 1);
		}
	}

	/// <summary>
	/// Bombers also send code 1, so they count as air kills.
	/// </summary>
	void BOMBER_kill_report(PhotonPlayer creditToPlayer){
		//broadcast to all
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 1);
		} else {
			RPC_ReportKillCreditTo (PhotonNetwork.player, PhotonNetwork.player, 1);
		}
	}

	/// <summary>
	/// Code 2 counts as a ground kill.
	/// </summary>
	void GND_kill_report(PhotonPlayer creditToPlayer){
		//broadcast to all
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 2);
		} else {
			RPC_ReportKillCreditTo (PhotonNetwork.player, PhotonNetwork.player, 2);
		}
	}

	/// <summary>
	/// Code 3 counts as a naval kill.
	/// </summary>
	void NAV_kill_report(PhotonPlayer creditToPlayer){
		//broadcast to all
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_ReportKillCreditTo", PhotonTargets.All, PhotonNetwork.player, creditToPlayer, 3);
		} else {
			RPC_ReportKillCreditTo (PhotonNetwork.player, PhotonNetwork.player, 3);
		}
	}



	/// <summary>
	/// Sent to Others only, so the sender does not receive its own wave time; offline nothing
	/// happens.
	/// </summary>
	void SyncWaveNow(float waveTime){
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_SyncWaveNow", PhotonTargets.Others, waveTime);
		}
	}

	/// <summary>
	/// Targets All, so the sender's children react through the RPC just as the offline branch makes
	/// them react directly.
	/// </summary>
	void CatapultBlastDoor_Raise(int cat_id){
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_CatapultBlastDoor_Raise", PhotonTargets.All, cat_id);
		} else {
			BroadcastMessage ("remoteCatapultBlastDoor_Raise",cat_id);
		}
	}

	void CatapultBlastDoor_Lower(int cat_id){
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_CatapultBlastDoor_Lower", PhotonTargets.All, cat_id);
		} else {
			BroadcastMessage ("remoteCatapultBlastDoor_Lower",cat_id);
		}
	}

	void CatapultLaunchSoundPlay(int cat_id){
		if (!PhotonNetwork.offlineMode) {
			photonView.RPC ("RPC_CatapultLaunchSoundPlay", PhotonTargets.All, cat_id);
		} else {
			BroadcastMessage ("remoteCatapultLaunchSoundPlay",cat_id);
		}
	}


	//
	// play ani
	//
    void PlayAniIdle(int id){
        // Unlike the other PlayAni senders, this one returns early when not connected.
        if (!PhotonNetwork.connected)
            return;

        if (PhotonNetwork.offlineMode) {
            BroadcastMessage("remotePlayAniIdle",id);
        } else {
            photonView.RPC("RPC_PlayAniIdle",PhotonTargets.All,id);
        }
    }

    void PlayAniForward(int id){
        if (PhotonNetwork.offlineMode) {
            BroadcastMessage("remotePlayAniForward",id);
        } else {
            photonView.RPC("RPC_PlayAniForward",PhotonTargets.All,id);
        }
    }

    void PlayAniStop(int id){
        if (PhotonNetwork.offlineMode) {
            BroadcastMessage("remotePlayAniStop",id);
        } else {
            photonView.RPC("RPC_PlayAniStop",PhotonTargets.All,id);
        }
    }

    void PlayAniMax(int id){
        if (PhotonNetwork.offlineMode) {
            BroadcastMessage("remotePlayAniMax",id);
        } else {
            photonView.RPC("RPC_PlayAniMax",PhotonTargets.All,id);
        }
    }

    void PlayAniLaunch(int id){
        if (PhotonNetwork.offlineMode) {
            BroadcastMessage("remotePlayAniLaunch",id);
        } else {
            photonView.RPC("RPC_PlayAniLaunch",PhotonTargets.All,id);
        }
    }


	/// <summary>
	/// Each animation handler forwards the id unchanged under the same remote message name used by
	/// the offline branch, so receivers handle both paths alike.
	/// </summary>
	[RPC]
	private void RPC_PlayAniIdle(int id){
		BroadcastMessage ("remotePlayAniIdle", id);
	}
	
	[RPC]
	private void RPC_PlayAniForward(int id){
		BroadcastMessage ("remotePlayAniForward", id);
	}
	
	[RPC]
	private void RPC_PlayAniStop(int id){
		BroadcastMessage ("remotePlayAniStop", id);
	}
	
	[RPC]
	private void RPC_PlayAniMax(int id){
		BroadcastMessage ("remotePlayAniMax", id);
	}
	
	[RPC]
	private void RPC_PlayAniLaunch(int id){
		BroadcastMessage ("remotePlayAniLaunch", id);
	}

	//
	// RPC Methods
	//

	[RPC]
	private void RPC_CatapultBlastDoor_Raise(int cat_id){
		BroadcastMessage ("remoteCatapultBlastDoor_Raise",cat_id);
	}

	[RPC]
	private void RPC_CatapultBlastDoor_Lower(int cat_id){
		BroadcastMessage ("remoteCatapultBlastDoor_Lower",cat_id);
	}

	[RPC]
	private void RPC_CatapultLaunchSoundPlay(int cat_id){
		BroadcastMessage ("remoteCatapultLaunchSoundPlay",cat_id);
	}

	[RPC]
	private void RPC_SyncWaveNow(float waveTime){
		BroadcastMessage ("remoteSyncWaveNow",waveTime);
	}

	[RPC]
	private void RPC_ReportText(string text){
		chatBraretia.AddMessage (text);
	}
		
	[RPC]
	private void RPC_ReportKillAssistTo(PhotonPlayer victim_player, PhotonPlayer creditPlayer, int unitType){
		// Only the client whose ID matches the credited player counts the assist and saves; every
		// other client does nothing.
		if (creditPlayer != null) {
			if(creditPlayer.ID==PhotonNetwork.player.ID){
				BroadcastMessage("showText","Assist kill credit +1                       ");
				GlobalGameSession.my_Assist_kills++;
                GlobalGameSession.save();
			}
		}
	}

	[RPC]
	private void RPC_ReportKillCreditTo(PhotonPlayer victim_player, PhotonPlayer creditPlayer, int unitType){
		if (creditPlayer != null) {
			if(creditPlayer.ID==PhotonNetwork.player.ID){
				// An unknown code falls to default and changes no counter, but the save below
				// still runs.
				switch(unitType){
				default:
					break;
				case -1:
					BroadcastMessage ("showText", "Friendly kill reported!                       ");
					GlobalGameSession.my_FriendlyKills++;
					break;
				case 1:
					BroadcastMessage ("showText", "Air target kill credit +1                       ");
					GlobalGameSession.my_Air_kills++;
					break;
				case 2:
					BroadcastMessage ("showText", "Ground target kill credit +1                       ");
					GlobalGameSession.my_Ground_kills++;
					break;
				case 3:
					BroadcastMessage ("showText", "Naval target kill credit +1                       ");
					GlobalGameSession.my_Naval_kills++;
					break;
				}
                GlobalGameSession.save();
			}
		}

		// Every client posts the frag line when both players are known and different.
		if (victim_player != null && creditPlayer != null) {
			if(victim_player.ID!=creditPlayer.ID)
			BroadcastMessage("AddMessage",victim_player.name + " fragged by " + creditPlayer.name);
		}
	}

	[RPC]
	private void RPC_PlayerEjected(PhotonPlayer player){
		chatBraretia.AddMessage (player.name + " ejected!");
	}

	[RPC]
	private void RPC_PlayerParachuteLanded(PhotonPlayer player,int playerSide){
		// Clients on another side ignore the landing.
		if (playerSide != Global.playerSide)
			return;
		// Both lines go to showTexts as one string array argument.
		string[] text = {player.name + "'s chute safely landed.","Request for rescue!"};
		BroadcastMessage("showTexts",text);
	}

	[RPC]
	private void RPC_PilotRescued(int playerSide){
		if (playerSide != Global.playerSide)
			return;
		BroadcastMessage ("showText", "Pilot is rescued!");

	}
}
