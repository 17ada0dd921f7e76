/*
 * Chooses which vehicle panel group (air, land or sea) the hangar shows when it opens. In Easy
 * mode inside a Photon room, the room name and session score decide which groups may open.
 * Otherwise the last group chosen, saved in PlayerPrefs under key, is restored. Closing the hangar
 * asks the parent hierarchy to reload gun convergence and fuel settings.
 */
using UnityEngine;

public class HangarManager : MonoBehaviour {

	public GameObject[] air_panels;
	public GameObject[] land_panels;
	public GameObject[] sea_panels;

	public static int min_kill_count_to_switch_type = 3;
	public bool forceAllowAirPanel = false;

	public static string key = "HangarManagerPANEL";
	
	public bool allowAIRPanelActivate = true;
	public bool allowLNDPanelActivate = true;
	public bool allowSEAPanelActivate = true;

	void OnEnable() {

		if(GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Easy 
		   && PhotonNetwork.room != null) {

			// In a tank room, a score below min_kill_count_to_switch_type (3) keeps the player on
			// land panels. At 3 or more, or with forceAllowAirPanel, both air and land are allowed
			// and the saved choice below is used.
			int total_score = GlobalGameSession.total_score();
			
			allowLNDPanelActivate = false;
			allowAIRPanelActivate = false;
			allowSEAPanelActivate = false;

			if(PhotonNetwork.room.name.ToLower().Contains("tank")) {

				if(total_score < min_kill_count_to_switch_type && !forceAllowAirPanel) {
			
					allowLNDPanelActivate = true;

					activate_LAND_PANELs();

					return;
				} else {

					allowLNDPanelActivate = true;
					allowAIRPanelActivate = true;
				}

			} else if(PhotonNetwork.room.name.ToLower().Contains("naval")) {

				// Naval rooms return with all three flags false and no group activated.
				return;

			} else {
				
				allowAIRPanelActivate = true;

				activate_AIR_PANELs();

				return;
			}
		}

		if(!PlayerPrefs.HasKey(key)) {
			activate_AIR_PANELs();
		} else {
			
			// Saved value 0 restores air and 1 restores land; any other value activates nothing.
			switch(PlayerPrefs.GetInt(key)) {
			case 0: 
				activate_AIR_PANELs();
				break;
			case 1:
				activate_LAND_PANELs();
				break;
			}
		}
	}

	public void OnDisable() {

		transform.parent.BroadcastMessage("LoadGunConvSettings", SendMessageOptions.DontRequireReceiver);
		transform.parent.BroadcastMessage("LoadFuelSetting", SendMessageOptions.DontRequireReceiver);
	}

	public void activate_AIR_PANELs() {
		
		if(!allowAIRPanelActivate) {

			SendMessageUpwards(
				MessageBoxCaller.MessageBox_Text,
				GlobalLanguage.get_String(GlobalLanguage.KeyPharses.EQUIPMENT_CHANGE_ONE_KILL));
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
				
			return;
		}
		
		// The choice is saved so OnEnable can restore it, and deactivate_ALL runs first so only
		// one group stays visible.
		PlayerPrefs.SetInt(key, 0);
		deactivate_ALL();
		
		foreach(GameObject obj in air_panels) {
			obj.SetActive(true);
		}
	}

	public void activate_LAND_PANELs() {

		if(!allowLNDPanelActivate) {
			
			SendMessageUpwards(
				MessageBoxCaller.MessageBox_Text,
				GlobalLanguage.get_String(GlobalLanguage.KeyPharses.EQUIPMENT_TYPE_NOT_AVAILABLE));
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
			
			return;
		}
		
		PlayerPrefs.SetInt(key, 1);
		deactivate_ALL();
		
		foreach(GameObject obj in land_panels) {
			obj.SetActive(true);
		}
	}

	void deactivate_ALL() {
		
		foreach(GameObject obj in air_panels) {
			obj.SetActive(false);
		}
		
		foreach(GameObject obj in land_panels) {
			obj.SetActive(false);
		}

		foreach(GameObject obj in sea_panels) {
			obj.SetActive(false);
		}
	}
}
