/*
 * Validates the pilot's callsign and chosen terrain, then starts a match. StartGamePlayScene picks
 * or checks the terrain, stores it in Global and broadcasts StartGamePlay. That coroutine applies
 * one of three difficulty presets, announces the join in chat, saves the session, fills the
 * remaining Global fields, disconnects from Photon and loads the gameplay scene. Difficulty lives
 * in the statics diff_level and gameDiffMode, so other menus read the same mode. Any failed check
 * shows an OK box and stops before the broadcast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Crosstales.BWF;

public class GlobalGamePlayInterface : MonoBehaviour  {
	
	public enum GameDiffMode {Easy = 0, Hard, Realistic, None, All};
	/// <summary>
	/// Terrain checks compare each member's ToString with the name passed to StartGamePlayScene, so
	/// member names must match those names exactly.
	/// </summary>
	public enum TerrainID {None = 0, Terrain_Midway, 
		Terrain_Oahu2, Terrain_Guadalcanal, Terrain_NewGuinea_v3_1943, Terrain_BOB, Terrain_NewGuinea_v3_1944};
	
	/// <summary>
	/// Pool for a random start when no terrain is given; tank players use the ground-start pool
	/// instead.
	/// </summary>
	public static string[] TerrainID_str = 
	{"Terrain_Oahu2", "Terrain_Midway", "Terrain_Guadalcanal", "Terrain_BOB"};
	public static string[] TerrainID_str_GroundStart = 
	{"Terrain_Midway_Tank", "Terrain_BOB_Calais_Tank"};

	public static GameDiffMode gameDiffMode = GameDiffMode.Easy;
	public GameObject chatHandler;
	public GameObject loadingPanel;

	public static bool allowToPlayInArcadeMode = true;
	public LoadoutPanelManager loadoutPanelManager;

	public static string playerPrefabName;
	public static AircraftInfo.AircraftType playerAircraftType;
	public static TerrainID[] compatibleTerrains;

	public void Start() {

		AudioListener.pause = false;
	}
	
	/// <summary>
	/// Index 0, 1 or 2 passed on to StartGamePlay; other values are stored but select no preset
	/// there, which leaves the previous globals in place.
	/// </summary>
	public static int diff_level = 0;

	public void SetDifficulty(int i) {
		
		diff_level = i;
		
		switch(i) {
		case 0:
			
			gameDiffMode = GameDiffMode.Easy;
			break;
			
		case 1: 
			
			gameDiffMode = GameDiffMode.Hard;
			break;
		case 2:
			
			gameDiffMode = GameDiffMode.Realistic;
			break;
		}
		
	}
	
	public void SetMissionPrefabName(string missionName) {

		Global.SelectedMissionPrefabName = missionName;

	}

	public void StartGamePlayScene(string terrainID) {
	
		// The checks run in order: illegal characters, repeated special characters, then the word
		// filter. The first failure shows its message and returns.
		if(RegisterPanelController.CheckForIllegalCharacter(GlobalPilotProfile.profileCallsign)) {
			
			SendMessageUpwards(
				MessageBoxCaller.MessageBox_Text,
				"Callsign cannot have following characters:\n ` ~ ! ^ * - | \\ : ; \" ' , . ? /\nPlease change your callsign to something else.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject, SendMessageOptions.DontRequireReceiver);
			return;
		}
		if(RegisterPanelController.CheckForRepeatedSpecialCharacter(GlobalPilotProfile.profileCallsign)) {
			
			SendMessageUpwards(
				MessageBoxCaller.MessageBox_Text,
				"Callsign cannot have repeated special characters.\nPlease change your callsign to something else.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject, SendMessageOptions.DontRequireReceiver);
			return;		
		}

		if(BWFManager.Contains(GlobalPilotProfile.profileCallsign)) {

			SendMessageUpwards(
				MessageBoxCaller.MessageBox_Text,
				"Your callsign violate the game policy.\nPlease change your callsign to something else.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject, SendMessageOptions.DontRequireReceiver);
			return;
		}


		// With "None" a random terrain is chosen. Random.Range on ints excludes the upper bound,
		// so the tank pool of 2 gives index 0 or 1. diff_level is forced to 0, so a random start
		// always gets the Easy preset and the default mission.
		if(terrainID == "None") {
			
			string[] terrains = TerrainID_str;
			if(playerAircraftType == AircraftInfo.AircraftType.tank) {
				terrains = TerrainID_str_GroundStart;
			}

			int rand = Random.Range(0, terrains.Length);
		
			diff_level = 0;
			
			Global.TerrainPrefabName = terrains[rand];
			Global.SelectedMissionPrefabName = "default";
			
		} else {
			// If the scene has no AircraftInfo, the terrain is accepted without a compatibility
			// check.
			AircraftInfo playerAircraftInfo = FindObjectOfType<AircraftInfo>();
			if(playerAircraftInfo) {

				bool isCompatibleTerrain = false;

				for(int i = 0; i < playerAircraftInfo.compatibleTerrains.Length; i++) {
					if(playerAircraftInfo.compatibleTerrains[i].ToString() == terrainID) {
						isCompatibleTerrain = true;
					}
				}

				if(isCompatibleTerrain == false) {

					SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
					SendMessageUpwards(
						MessageBoxCaller.MessageBox_Text,
						"Selected item is not illegible for this map.\nPlease select a different item.");
					SendMessageUpwards(MessageBoxCaller.MessageBoxOK, this.gameObject, SendMessageOptions.DontRequireReceiver);
					return;
				}
				
			}
			
			Global.TerrainPrefabName = terrainID;
		}
		
		// BroadcastMessage reaches this object and its children; because StartGamePlay returns
		// IEnumerator, Unity runs it as a coroutine.
		BroadcastMessage("StartGamePlay", diff_level, SendMessageOptions.DontRequireReceiver);
	}

	void MsgBoxOKButton_clicked() {
		
		loadingPanel.SetActive(false);
		
	}

	IEnumerator StartGamePlay(int mode) {
		
		yield return new WaitForSeconds(2.0f);
		
		DisableCameraMovement.disableCameraMovement = true;
		
		switch(mode) {
		case 0:
			ApplyEasyMode();
			chatHandler.BroadcastMessage("ChatSendMessage", 
			                             "joined Arcade Battle.");
			break;
		case 1: 
			ApplyHardMode();
			chatHandler.BroadcastMessage("ChatSendMessage", 
			                             "joined Historical Battle.");
			break;
		case 2:
			ApplyRealisticMode();
			chatHandler.BroadcastMessage("ChatSendMessage", 
			                             "joined Realistic Battle.");
			break;
		}
		
		GlobalGameSession.displaySummaryPanel = true;
		GlobalGameSession.save();
		
		Global.PlayerAircraftType = playerAircraftType.ToString();
		Global.PlayerAircraftName = playerPrefabName;

		Global.onlineMode = Global.OnlineMode.Survival;
		Global.playOnlineMode = true;
		// The label comes from gameDiffMode, which the Apply method above has just set to match
		// the broadcast mode.
		Global.gameDifficultySelector = gameDiffMode.ToString();
		
		Resources.UnloadUnusedAssets();
		
		while(PhotonNetwork.connected) {
			PhotonNetwork.Disconnect();
		}

		Debug.Log("Loading MainGamePlay scene.........");
		Application.LoadLevel("MainGamePlay");
	}
	
	/// <summary>
	/// Static, so it can run without an instance. Unlike the other presets, it sets a fixed fuel
	/// load of 0.1 instead of reading the loadout slider, and it grants unlimited ammo, cannon and
	/// fuel with the easy flight model.
	/// </summary>
	public static void ApplyEasyMode() {

		GlobalDifficulty.fuelLoad = 0.1f;

		gameDiffMode = GameDiffMode.Easy;
		
		GlobalNetwork.isAllowCollisions = true;
		GlobalNetwork.isAllowFriendlyFires = false;
		GlobalNetwork.isNoHUD = false;
		GlobalNetwork.isUnlimitedAmmo = true;
		GlobalNetwork.isUnlimitedCannon = true;
		GlobalNetwork.isUnlimitedFuel = true;
		GlobalNetwork.isNoDamage = false;
		GlobalNetwork.isNoBlackOut = true;
		GlobalNetwork.isNoOutsideView = false;
		GlobalNetwork.isNoTargetView = false;
		GlobalInput.easyFlightModel = true;
		GlobalNetwork.isNoDamageIndicator = false;
		GlobalNetwork.isNoFuelDisplay = false;

		// Easy and Hard both set -1 here while Realistic sets -2; what these values mean is up to
		// the code that reads GlobalDifficulty.
		GlobalDifficulty.startHour = -1.0f;
		GlobalDifficulty.startMin = -1.0f;
	}
	
	/// <summary>
	/// Same as Easy except that ammo, cannon and fuel are limited and the fuel load comes from the
	/// saved per-vehicle slider via loadoutPanelManager, which must be assigned.
	/// </summary>
	void ApplyHardMode() {

		loadoutPanelManager.LoadFuelSetting();
		
		gameDiffMode = GameDiffMode.Hard;
		
		GlobalNetwork.isAllowCollisions = true;
		GlobalNetwork.isAllowFriendlyFires = false;
		GlobalNetwork.isNoHUD = false;
		GlobalNetwork.isUnlimitedAmmo = false;
		GlobalNetwork.isUnlimitedCannon = false;
		GlobalNetwork.isUnlimitedFuel = false;
		GlobalNetwork.isNoDamage = false;
		GlobalNetwork.isNoBlackOut = true;
		GlobalNetwork.isNoOutsideView = false;
		GlobalNetwork.isNoTargetView = false;
		GlobalInput.easyFlightModel = true;
		GlobalNetwork.isNoDamageIndicator = false;
		GlobalNetwork.isNoFuelDisplay = false;

		GlobalDifficulty.startHour = -1.0f;
		GlobalDifficulty.startMin = -1.0f;
	}
	
	/// <summary>
	/// Strictest preset: it adds friendly fire, blackout and the full flight model, and it removes
	/// the HUD, outside and target views, damage indicator and fuel display.
	/// </summary>
	void ApplyRealisticMode() {
		
		loadoutPanelManager.LoadFuelSetting();

		gameDiffMode = GameDiffMode.Realistic;
		
		GlobalNetwork.isAllowCollisions = true;
		GlobalNetwork.isAllowFriendlyFires = true;
		GlobalNetwork.isNoHUD = true;
		GlobalNetwork.isUnlimitedAmmo = false;
		GlobalNetwork.isUnlimitedCannon = false;
		GlobalNetwork.isUnlimitedFuel = false;
		GlobalNetwork.isNoDamage = false;
		GlobalNetwork.isNoBlackOut = false;
		GlobalNetwork.isNoOutsideView = true;
		GlobalNetwork.isNoTargetView = true;
		GlobalInput.easyFlightModel = false;
		GlobalNetwork.isNoDamageIndicator = true;
		GlobalNetwork.isNoFuelDisplay = true;
		
		GlobalDifficulty.startHour = -2.0f;
		GlobalDifficulty.startMin = -2.0f;
	}

}
