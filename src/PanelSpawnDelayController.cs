/*
 * Respawns the player either at once or after a countdown panel. The first request after Start
 * respawns immediately; later ones show the panel and tick SlowUpdate once a second until the
 * delay reaches zero. Both paths end in RespawnNow, which writes the aircraft name and type into
 * Global and broadcasts ReSpawnPlayer to the flight environment.
 */
using UnityEngine;
using System.Security.Authentication;
using UnityEngine.UI;

public class PanelSpawnDelayController : MonoBehaviour
{
	
	public GameObject flightEnvironmentObject;
	public GameObject panelSpawnDelay;
	public Text txtDesc;
	int delay;
	public static int delay_default = 20;
	int mode;
	public static bool first_time = true;
	public string saved_PlayerAircraftName;
	public string saved_PlayerAircraftType;

	void Start ()
	{
		first_time = true;
		txtDesc.text = string.Empty;
	}

	public void RespawnWithDelay (int _mode)
	{
		// Captured when the request arrives, so a delayed mode 0 respawn uses the aircraft chosen
		// at that moment.
		saved_PlayerAircraftName = GlobalGamePlayInterface.playerPrefabName;
		saved_PlayerAircraftType = GlobalGamePlayInterface.playerAircraftType.ToString ();

		if (first_time) {
			first_time = false;
			RespawnNow (_mode);
		} else {
			// One extra second because SlowUpdate decrements before displaying: the first value
			// shown is 20, and the respawn fires about 20 s later when it reaches 0.
			delay = delay_default + 1;
			panelSpawnDelay.gameObject.SetActive (true);
			if (!IsInvoking ("SlowUpdate")) {
				InvokeRepeating ("SlowUpdate", 0f, 1f);
			}
			mode = _mode;
		}
	}
	
	void SlowUpdate ()
	{
		delay--;
		txtDesc.text = "Respawn In \n" + delay.ToString () + " seconds";

		if (delay == 0) {
			CancelInvoke ("SlowUpdate");
			panelSpawnDelay.gameObject.SetActive (false);
			RespawnNow (mode);	
		}
	}

	public void RespawnNow (int _mode)
	{
		switch (_mode) {
		case 0:
			Global.PlayerAircraftName = saved_PlayerAircraftName;
			Global.PlayerAircraftType = saved_PlayerAircraftType;
			flightEnvironmentObject.BroadcastMessage ("ReSpawnPlayer", true, SendMessageOptions.DontRequireReceiver);
			break;
		// Mode 1 switches to the aa type with a prefab name built from the selected country and
		// passes false to ReSpawnPlayer.
		case 1:
			Global.PlayerAircraftName = "AA_" + GlobalPilotProfile.selectedCountry + "_20mm_single_player";
			Global.PlayerAircraftType = AircraftInfo.AircraftType.aa.ToString ();
			flightEnvironmentObject.BroadcastMessage ("ReSpawnPlayer", false, SendMessageOptions.DontRequireReceiver);
			break;
		}
	}
}
