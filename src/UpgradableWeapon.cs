/*
 * Chooses which weapon manager object is active from the loadout index in Global.loadoutConfigID,
 * bounded by the stored weapon upgrade level for this aircraft. Start restores the saved loadout
 * and clamps it. Each frame, Update rebinds the Loadout Button to cycle the index, refreshes the
 * description and fuel load, raises the index to any newly bought upgrade, and enables only the
 * matching manager. OnDestroy saves the index under the aircraft's key.
 */
using UnityEngine;

public class UpgradableWeapon : MonoBehaviour {

	public GameObject[] weaponManagers;
	public bool isRemote;

	public int configID;
	UnityEngine.UI.Button btnChangeLoadOut;

	private int prevConfigID;
	
	private AircraftLockUnlock.StoreAircraft upgradeCode;


	private GameObject go;

	void SetAircraftCode (AircraftLockUnlock.StoreAircraft code) {
		upgradeCode = code;
	}

	void Awake () {
	}

	void Start () {
		// Keys are built from upgradeCode, so SetAircraftCode has to run before Start, or the
		// enum's default value names the keys.
		if (VelnodexCloud.HasKey (upgradeCode.ToString () + "loadout_save")) {
			Global.loadoutConfigID = VelnodexCloud.GetInt (upgradeCode.ToString () + "loadout_save");
		} else {
			Global.loadoutConfigID = 0; 
		}
		foreach (GameObject go in weaponManagers) {
			go.SetActive(false);
		}
		string code = upgradeCode.ToString () + "_" + UpgradeList.UpgradeType.Weapon.ToString ();
		if (VelnodexCloud.HasKey (code)) {
			// Loadouts run from 0 (the default) to the stored upgrade plus one; a stored 1 allows
			// loadouts 0 to 2.
			configID = VelnodexCloud.GetInt (code) + 1;
		} else {
			configID = 0;
		}	
		// Recording the current level here stops the CheckForUpgrade below from treating it as a
		// new purchase.
		prevConfigID = configID;

		// A saved loadout above the owned range is clamped to the highest owned one.
		if (Global.loadoutConfigID >= configID) {
			Global.loadoutConfigID = configID;
		}
		CheckForUpgrade ();
		LoadoutPanelManager.loadoutDesc = string.Empty;
	}

	void OnDestroy () {
		VelnodexCloud.SetInt (upgradeCode.ToString () + "loadout_save", Global.loadoutConfigID);
	}

	void OnChangeLoadOutClick() {
		Global.loadoutConfigID++;
		// Cycles 0 to configID; with configID 2, clicks go 0, 1, 2, 0.
		if (Global.loadoutConfigID > configID) {
			Global.loadoutConfigID = 0;
		}
	}

	void ShowLoadoutDesc() {
		UpgradeList[] list = GameObject.FindObjectsOfType<UpgradeList>();
		foreach (UpgradeList upgradeList in list) {
			if(upgradeList.upgradeType == UpgradeList.UpgradeType.Weapon) {
				string descText = string.Empty;
				if(Global.loadoutConfigID == 0) {
					descText = upgradeList.defaultItemDesc;
					GlobalDifficulty.fuelLoad = upgradeList.item_0_fuelLoad;
				}
				else if(Global.loadoutConfigID - 1 < upgradeList.itemList.Count) {
					descText = upgradeList.itemList[Global.loadoutConfigID - 1].desc;
					GlobalDifficulty.fuelLoad = upgradeList.itemList[Global.loadoutConfigID - 1].fuelLoad;
				}
				LoadoutPanelManager.loadoutDesc = descText;
			}
		}
	}
	
	void CheckForUpgrade() {		
		string code = upgradeCode.ToString () + "_" + UpgradeList.UpgradeType.Weapon.ToString ();
		if (VelnodexCloud.HasKey (code)) {
			configID = VelnodexCloud.GetInt (code) + 1;
		} else {
			configID = 0;
		}
		// A higher stored level means a new purchase, so the loadout jumps straight to it.
		if (configID > prevConfigID) {
			Global.loadoutConfigID = configID;
		}
		prevConfigID = configID;
	}

	void Update () {
		if (go == null) {
			go = GameObject.Find("Loadout Button");
		}
		if(go) {
			btnChangeLoadOut= go.GetComponent<UnityEngine.UI.Button>();
			// Removing all listeners before adding one keeps a single click handler on the button
			// despite rebinding every frame.
			btnChangeLoadOut.onClick.RemoveAllListeners();
			btnChangeLoadOut.onClick.AddListener(() => { OnChangeLoadOutClick(); });
		}
		ShowLoadoutDesc ();
		CheckForUpgrade ();
		foreach (GameObject go in weaponManagers) {
			go.SetActive(false);
		}
		// A loadout index beyond the manager array leaves every manager inactive.
		if (Global.loadoutConfigID < weaponManagers.Length && weaponManagers.Length > 0) {
			weaponManagers [Global.loadoutConfigID].SetActive (true);
		}
	}
}
