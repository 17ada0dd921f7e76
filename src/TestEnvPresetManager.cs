/*
 * Seeds the static game settings from inspector presets. In Awake, when no mission prefab has been
 * chosen yet or alwaysActive is set, it turns off online play. It then copies terrain, side,
 * loadout, aircraft name and type, takeoff location, online mode, version, location list and the
 * GlobalNetwork rule flags into the global settings.
 */
using UnityEngine;
using ForSOLVENOR;

public class TestEnvPresetManager : MonoBehaviour {
	public string terrainPrefabName = "Terrain_North_Vietnam";
	public string terrainPrefabName_Store1 = "Terrain_North_Vietnam";
	public string terrainPrefabName_Store2 = "Terrain_North_Vietnam";

	public string missionPrefabName = "Dynamic/NorthVietnam_BarrelRoll";
	public string missionPrefabNameStore1 = "Dynamic/NorthVietnam_BarrelRoll";
	public string missionPrefabNameStore2 = "Dynamic/NorthVietnam_BarrelRoll";

	public string aircraftNetworkPrefabName = "heli_H-19_player_network";
	public string aircraftType = "heli";
	
	public string takeOffLocation = "Nakkhon";
	public int playerSide = 2;

	public bool loadMission = true;
	public bool alwaysActive;

	public string[] missionPrefabNames;
	public string[] aircraftNetworkPrefabNameBaks;
	public int loadoutConfigID = 0;
	public int missionIndex = 0;
	public string gameVersion = "3.5.0";

	public Global.OnlineMode onlineMode;
	public string[] available_location_list;
	public GlobalDist.GameDistribution gameDist;

	void Awake ()
	{
		// A null mission name means nothing has set it earlier; alwaysActive applies the presets
		// even when a name already exists.
		if (Global.SelectedMissionPrefabName == null || alwaysActive) {
			Global.playOnlineMode = false;
			// With loadMission off, the existing mission name is kept, even if it is still null.
			if (loadMission)
				Global.SelectedMissionPrefabName = missionPrefabName;
			GlobalDist.gameDist = gameDist;
			Global.playerSide = playerSide;
			Global.TerrainPrefabName = terrainPrefabName;
			Global.loadoutConfigID = loadoutConfigID;
			Global.PlayerAircraftType = aircraftType;
			Global.TakeoffLocation = takeOffLocation;
			Global.onlineMode = onlineMode;
			Global.PlayerAircraftName = aircraftNetworkPrefabName;

			GlobalNetwork.isAllowCollisions = isAllowCollision;
			GlobalNetwork.isAllowFriendlyFires = isAllowFriendlyFires;
			GlobalNetwork.isNoDamage = isNoDamage;
			GlobalNetwork.isUnlimitedAmmo = isUnlimitedAmmo;
			GlobalNetwork.isUnlimitedFuel = isUnlimitedFuel;
			GlobalNetwork.isNoHUD = isNoHUD;
			Global.gameVersion = gameVersion;
			Global.available_location_list = available_location_list; 
		}
	}

	/// <summary>
	/// Rule flags that Awake copies into GlobalNetwork.
	/// </summary>
	public bool isAllowCollision;
	public bool isAllowFriendlyFires;
	public bool isNoDamage;
	public bool isUnlimitedAmmo;
	public bool isUnlimitedFuel;
	public bool isNoHUD;
}
