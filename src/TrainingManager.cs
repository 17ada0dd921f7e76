/*
 * Starts training missions by writing the aircraft, side, loadout, terrain and mission names into
 * shared static settings, then applying common mode settings and loading the MainGamePlay scene.
 * Each Start_Training method sets its own fields and then calls LaunchTraining, which overwrites
 * none of them.
 */
using UnityEngine;

public class TrainingManager : MonoBehaviour {
	public static bool isTrainingMode = false;


	public void LaunchTraining()
	{

		// Easy mode is applied first and the difficulty is then set to Hard, so Hard is the mode
		// that gets stored and copied below.
		GlobalGamePlayInterface.ApplyEasyMode ();
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;

		// The summary panel setting is saved with the session before the scene load.
		GlobalGameSession.displaySummaryPanel = false;
		GlobalGameSession.save ();

		// Training runs offline in the survival online mode.
		Global.onlineMode = Global.OnlineMode.Survival;
		Global.playOnlineMode = false;

		// Copied from the enum name after it is set above, so it holds "Hard".
		Global.gameDifficultySelector = GlobalGamePlayInterface.gameDiffMode.ToString();

		Application.LoadLevel ("MainGamePlay");

	}


	public void Start_Training_TakeOff_Landing()
	{
		Global.PlayerAircraftName = "prop_P-35_player";
		Global.PlayerAircraftType = AircraftInfo.AircraftType.land_fighter.ToString ();
		Global.playerSide = 1; //allies;
		// Loadout ids differ per mission: 0 here, 4 for dive bombing and 5 for gunnery.
		Global.loadoutConfigID = 0;


		Global.TerrainPrefabName = GlobalGamePlayInterface.TerrainID.Terrain_Oahu2.ToString ();
		Global.SelectedMissionPrefabName = "Training_BattlePearlHarbor_Takeoff_Landing";

		LaunchTraining ();
	}


	public void Start_Training_Dive_Bombing()
	{
		Global.PlayerAircraftName = "prop_SBD_player";
		Global.PlayerAircraftType = AircraftInfo.AircraftType.land_fighter.ToString ();
		Global.playerSide = 1; //allies;
		Global.loadoutConfigID = 4;


		Global.TerrainPrefabName = GlobalGamePlayInterface.TerrainID.Terrain_Oahu2.ToString ();
		Global.SelectedMissionPrefabName = "Training_BattlePearlHarbor_DiveBombing";

		LaunchTraining ();
	}


	public void Start_Training_Aerial_Gunnery()
	{
		// Uses the same aircraft prefab as dive bombing, but with a different loadout and terrain.
		Global.PlayerAircraftName = "prop_SBD_player";
		Global.PlayerAircraftType = AircraftInfo.AircraftType.land_fighter.ToString ();
		Global.playerSide = 1; //allies;
		Global.loadoutConfigID = 5;


		Global.TerrainPrefabName = GlobalGamePlayInterface.TerrainID.Terrain_Midway.ToString ();
		Global.SelectedMissionPrefabName = "Training_Midway_AerialGunnery";

		LaunchTraining ();
	}


}
