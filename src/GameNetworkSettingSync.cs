/*
 * Aligns a client's gameplay settings and time of day with the master client after joining a room.
 * Online, PhotonNetworkJoinedRoom asks the master for its GlobalNetwork flags and, unless this
 * client is the master, for its hour and minute. The master answers only the requester, and the
 * replies overwrite GlobalNetwork and set the sun and moon time. ShowReply mirrors the flags into
 * the public fields for the inspector; offline, it runs at once on the local values.
 */
using UnityEngine;

public class GameNetworkSettingSync : Photon.MonoBehaviour {

    // only for debug inspector

    public bool isAllowCollision;
    public bool isAllowFriendlyFires;
    public bool isNoDamage;
    public bool isUnlimitedAmmo;
    public bool isUnlimitedFuel;
    public bool isNoHUD;

    public GameNetworkSettingSync() {
    }

    void PhotonNetworkJoinedRoom() {
        if (PhotonNetwork.offlineMode == false) {

            // when we joined a room, we ask the master client for the room's custom properties
            photonView.RPC("RequestNetSettings", PhotonNetwork.masterClient, PhotonNetwork.player);

            // The master requests the settings from itself too, but never the time, because its
            // own GlobalDayNight values are the ones handed out.
            if (!PhotonNetwork.isMasterClient) {
                Debug.Log("Requesting Time Sync");
                photonView.RPC("RequestTimeSync", PhotonNetwork.masterClient, PhotonNetwork.player);
            }

        } else {
            ShowReply();
        }
    }

    [RPC]
    void RequestTimeSync(PhotonPlayer requester) {
        photonView.RPC("ReplyTimeSync", requester, GlobalDayNight.timeOfDay_hour, GlobalDayNight.timeOfDay_min);
    }

    [RPC]
    void ReplyTimeSync(float hour, float min) {
        Debug.Log("Reply Time Sync: " + hour + " : " + min);
		
        // Hour and minute are truncated to whole numbers, so 13.9 becomes 13.
        BroadcastMessage("SetSunMoonTimeHour", (int)hour);
        BroadcastMessage("SetSunMoonTimeMintue", (int)min);
		
		Invoke("LateAction",1.0f);
    }
	
	void LateAction() {
		BroadcastMessage("SetTargetColor");
	}
	
    [RPC]
    void RequestNetSettings(PhotonPlayer requester) {
        photonView.RPC("ReplyNetSettings", requester, GlobalNetwork.isAllowCollisions, GlobalNetwork.isAllowFriendlyFires, GlobalNetwork.isNoDamage, GlobalNetwork.isUnlimitedAmmo, GlobalNetwork.isUnlimitedFuel, GlobalNetwork.isNoHUD);
    }

    [RPC]
    void ReplyNetSettings(bool allow_collision, bool friendly_fire, bool no_damage, bool limit_ammo, bool limit_fuel, bool no_hud) {
        GlobalNetwork.isAllowCollisions = allow_collision;
        GlobalNetwork.isAllowFriendlyFires = friendly_fire;
        GlobalNetwork.isNoDamage = no_damage;
        GlobalNetwork.isUnlimitedAmmo = limit_ammo;
        GlobalNetwork.isUnlimitedFuel = limit_fuel;
        GlobalNetwork.isNoHUD = no_hud;

        ShowReply();
    }

    void ShowReply() {
        isAllowCollision = GlobalNetwork.isAllowCollisions;
        isAllowFriendlyFires = GlobalNetwork.isAllowFriendlyFires;
        isNoDamage = GlobalNetwork.isNoDamage;
        isUnlimitedAmmo = GlobalNetwork.isUnlimitedAmmo;
        isUnlimitedFuel = GlobalNetwork.isUnlimitedFuel;
        isNoHUD = GlobalNetwork.isNoHUD;
    }
}
