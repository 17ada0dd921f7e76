/*
 * Drives the loadout screen: it shows the chosen vehicle, weapons and skin, and it edits fuel load
 * and gun convergence through sliders saved in PlayerPrefs under keys built from vehicleCode. The
 * Load methods copy saved values into the sliders and into GlobalDifficulty and SimGunConvergence.
 * btnProceed_Clicked saves them, checks the choice against the current room, then swaps to the
 * spawn canvas. Descriptions arrive through static fields and are copied to the labels every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadoutPanelManager : MonoBehaviour {
	
	public ShopManager hangarPanel;
	public GameObject MenuCanvas;
	public GameObject SpawnCanvas;

	public Button btnChange;

	public Text txtVehicleName;
	public Text txtArmamentName;
	public Text txtSkinName;
	public Text txtGunConv;
	
	public Slider sldFuelLoad;
	public Slider sldGunConv;
	
	public ShowSliderValue showValue_FuelLoad;
	public ShowSliderValue showValue_GunConv;

	public GameObject fuelLoadGroup;

	private string fuelLoadKey;
	private string gunConvKey;
	private int room_tier_level;

	public static string skinDesc;
	public static string loadoutDesc;
	public static string vehicleDescName;
	public static string vehicleCode;

	public static string strAircraftDisplayPrefabName;

	public static bool allowFuelConfig = true;

	void Start() {

		// The gun-convergence slider holds metres divided by 10, and its top step lies one step
		// past the parallel distance. Example: if convDistParalle were 400, the maximum is 41, and
		// 41 × 10 = 410 > 400 shows Parallel.
		sldGunConv.maxValue = (SimGunConvergence.convDistParalle + 10.0f) / 10.0f;

		LoadGunConvSettings();
	}
	

	void OnEnable() {
		
		LoadFuelSetting();
		LoadGunConvSettings();

		if(Application.loadedLevelName.ToLower().Contains("mainui")) {

			btnChange.gameObject.SetActive(false);
		} else {

			btnChange.gameObject.SetActive(true);

			hangarPanel.ItemClicked(strAircraftDisplayPrefabName);
		}
	}

	void OnDisable() {

		if(!Application.loadedLevelName.ToLower().Contains("mainui") &&
		   hangarPanel.displayPrefab != null) {
			Destroy(hangarPanel.displayPrefab);
		}
	}

	void Update() {

		txtArmamentName.text = loadoutDesc;
		txtVehicleName.text = vehicleDescName;
		txtSkinName.text = skinDesc;
		
		if(allowFuelConfig) {
			fuelLoadGroup.SetActive(true);
		} else {
			fuelLoadGroup.SetActive(false);
		}

		if(sldGunConv.value * 10.0f > SimGunConvergence.convDistParalle) {
			txtGunConv.text = " Parallel";
		}
	}

	public void LoadGunConvSettings() {

		gunConvKey = LoadoutPanelManager.vehicleCode + "_gunHar";
		
		if(PlayerPrefs.HasKey(gunConvKey)) {
			sldGunConv.value = PlayerPrefs.GetFloat(gunConvKey);
		} else {
			sldGunConv.value = SimGunConvergence.convDistParalle / 10.0f;
		}

		if(showValue_GunConv) {
			showValue_GunConv.UpdateLabelRaw(sldGunConv.value);
		}
		
		SimGunConvergence.convergenceDistance_m = sldGunConv.value * 10.0f;
	}

	public void LoadFuelSetting() {
		
		fuelLoadKey = LoadoutPanelManager.vehicleCode + "_fuelload";
		
		// Without a saved key the slider keeps its current value; saved values above 1 are clamped
		// to 1.
		if(PlayerPrefs.HasKey(fuelLoadKey)) {
			sldFuelLoad.value = PlayerPrefs.GetFloat(fuelLoadKey);
			
			if(sldFuelLoad.value > 1.0f) {
				sldFuelLoad.value = 1.0f;
			}

		}

		if(showValue_FuelLoad) {
			showValue_FuelLoad.UpdateLabel(sldFuelLoad.value);
		}

		GlobalDifficulty.fuelLoad = sldFuelLoad.value;
	}

	public void btnProceed_Clicked() {

		GlobalDifficulty.fuelLoad = sldFuelLoad.value;
		SimGunConvergence.convergenceDistance_m = sldGunConv.value * 10.0f;

		// The keys come from the last LoadFuelSetting and LoadGunConvSettings calls. Both values
		// are saved before the room checks, so a rejected choice is still stored.
		PlayerPrefs.SetFloat(fuelLoadKey, sldFuelLoad.value);
		PlayerPrefs.SetFloat(gunConvKey, sldGunConv.value);

		if(!PhotonNetwork.offlineMode && !Application.loadedLevelName.ToLower().Contains("mainui") && 
		   PhotonNetwork.room != null) {
			
			if(GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Easy) {
				
				// Takes the second '_'-separated part of the room name as the room tier. Example:
				// in a tier-2 room, an aircraft of tier 4 gives 4 - 2 = 2 > 1 and is refused,
				// while tier 3 passes.
				room_tier_level = int.Parse(PhotonNetwork.room.name.Split('_')[1]);
				
				if(Global.PlayerAircraftTierLevel - room_tier_level > 1) {
					
					SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
					SendMessageUpwards(MessageBoxCaller.MessageBox_Text,
													   "Selected item tier-level is too high for this room.\nPlease select a lower tier item to respawn.");
					SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
					return;
				}
			} else {
			
				// Outside Easy mode, the item must list the current Global.TerrainPrefabName among
				// its compatible terrains; if the scene has no AircraftInfo, the check is skipped.
				AircraftInfo playerAircraftInfo = FindObjectOfType<AircraftInfo>();
				if(playerAircraftInfo) {

					bool isCompatibleTerrain = false;

					for(int i = 0; i < playerAircraftInfo.compatibleTerrains.Length; i++) {
						if(playerAircraftInfo.compatibleTerrains[i].ToString() == Global.TerrainPrefabName) {
							isCompatibleTerrain = true;
						}
					}

					if(isCompatibleTerrain == false) {
						
						SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
						SendMessageUpwards(
							MessageBoxCaller.MessageBox_Text, 
							"Selected item is not illegible for this map.\nPlease select a different item.");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						return;
					}
				}
			}
		}

		if(MenuCanvas) {
			MenuCanvas.SetActive(false);
		}

		if(SpawnCanvas) {
			SpawnCanvas.SetActive(true);
		}

		gameObject.SetActive(false);
	}

	public void btnChange_Clicked() {
		
		hangarPanel.gameObject.SetActive(true);
	}

	public void btnSwithSkin_Clicked() {
		
		UpgradableSkin skinObj = FindObjectOfType<UpgradableSkin>();
		if(skinObj) {
			skinObj.SwitchSkin();
		}
	}
}
