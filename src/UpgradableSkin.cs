/*
 * Applies per-aircraft skin materials selected by values stored in VelnodexCloud under keys built
 * from upgradeCode. Start reads the stored skin index and applies it. In lobby mode, a
 * quarter-second SlowUpdate also shows the skin description, selects a newly bought upgrade and
 * reapplies the skin whenever the stored index changes. SwitchSkin only writes the next index to
 * storage and leaves SlowUpdate to apply it. Applying broadcasts LoadMaterials, which loads
 * matching materials from Resources asynchronously and swaps them on up to three renderer
 * hierarchies.
 */
using UnityEngine;
using System.Collections;

public class UpgradableSkin : MonoBehaviour {

	
	public GameObject mainRenderGO;
	public GameObject secondRenderGO;
	public GameObject thirdRenderGO;

	public AircraftLockUnlock.StoreAircraft upgradeCode;

	public int currentIndex;

	public int upgradeIndex;

	public Material[] defaultSkinMaterials;

	private Material[] loadedSkinMaterials;

	public bool isLobbyMode;
	public bool isRemote;

	private int prevCurrentIndex; 
	private int prevUpgradeIndex;

	private string upgraded_skin_index_key;
	private string current_skin_index_key;

	void Start () {
		// Remote copies build and read no keys. They change skins only through UpdateSkinIndex.
		if (isRemote) {
			return;
		}
		// Both keys combine the aircraft code with the Misc upgrade type: one holds the highest
		// bought skin upgrade, the other the selected skin index.
		upgraded_skin_index_key = upgradeCode.ToString () + "_" + UpgradeList.UpgradeType.Misc.ToString ();
		current_skin_index_key = upgradeCode.ToString () + "_" + UpgradeList.UpgradeType.Misc.ToString () + "_current";
		if (isLobbyMode) {
			if (VelnodexCloud.HasKey (upgraded_skin_index_key)) {
				prevUpgradeIndex = VelnodexCloud.GetInt (upgraded_skin_index_key);
			} else {
				// With no upgrade stored yet, -1 makes any later stored upgrade index other than
				// -1 count as new on the next poll.
				prevUpgradeIndex = -1;
			}
			InvokeRepeating ("SlowUpdate", 0, 0.25f);
		}
		// prevCurrentIndex is still 0 here, so if this index is not 0, the first SlowUpdate
		// applies it a second time.
		currentIndex = VelnodexCloud.GetInt (current_skin_index_key);
		applySkin (currentIndex);
	}

	void InitialStateSync() {
		if (!isRemote) {
			// Only the local copy announces its index to SetSkinIndex receivers on its ancestors.
			SendMessageUpwards ("SetSkinIndex", currentIndex);
		}
	}

	/// <summary>
	/// Applies a pushed index without reading or writing storage, so it also works on remote
	/// copies, whose Start returns early.
	/// </summary>
	void UpdateSkinIndex(int index) {
		applySkin (index);
	}

	void SlowUpdate() {
		ShowSkinDesc (currentIndex);
		if (VelnodexCloud.HasKey (upgraded_skin_index_key)) {
			upgradeIndex = VelnodexCloud.GetInt (upgraded_skin_index_key);	
			// A changed upgrade selects the newest skin. Index 0 is the default skin and upgrade n
			// maps to index n+1, so upgrade 2 stores index 3.
			if (upgradeIndex != prevUpgradeIndex) {
				VelnodexCloud.SetInt (current_skin_index_key, upgradeIndex + 1);
			}
			prevUpgradeIndex = upgradeIndex;
		}
		if (VelnodexCloud.HasKey (current_skin_index_key)) {
			currentIndex = VelnodexCloud.GetInt (current_skin_index_key);
			// Materials reload only when the stored index differs from the last one applied here.
			if (currentIndex != prevCurrentIndex) {
				applySkin (currentIndex);
				prevCurrentIndex = currentIndex;
			}
		} else {
			// Seeding the key with the default skin lets SwitchSkin work, since it does nothing
			// without the key.
			VelnodexCloud.SetInt (current_skin_index_key, 0); 	
		}
	}
	
	void Update () {
	}

	public void SwitchSkin() {
		if (VelnodexCloud.HasKey (current_skin_index_key)) {
			currentIndex = VelnodexCloud.GetInt (current_skin_index_key);
			currentIndex++;
			if (VelnodexCloud.HasKey (upgraded_skin_index_key)) {
				upgradeIndex = VelnodexCloud.GetInt (upgraded_skin_index_key);
				// Cycles through 0 to upgradeIndex+1. For example, with upgrade 1 stored, index 2
				// steps to 3, which exceeds 2 and wraps to 0.
				if (currentIndex > upgradeIndex + 1) {
					currentIndex = 0;
				}
			} else {
				// With no upgrade owned, only index 0 exists, so every press stays on 0.
				upgradeIndex = 0;
				if (currentIndex > upgradeIndex) {
					currentIndex = 0;
				}
			}
			VelnodexCloud.SetInt (current_skin_index_key, currentIndex);
		}
	}
	
	void ShowSkinDesc(int index) {		
		UpgradeList[] list = GameObject.FindObjectsOfType<UpgradeList> ();
		foreach (UpgradeList upgradeList in list) {
			if(upgradeList.upgradeType == UpgradeList.UpgradeType.Misc) {
				string skinDesc = string.Empty;
				// Index 0 uses the list's base item and index n uses itemList[n-1]. An index past
				// the list gives an empty description and leaves fuelLoad unchanged.
				if (index == 0) {
					skinDesc = upgradeList.item_0_desc;
					GlobalDifficulty.fuelLoad = upgradeList.item_0_fuelLoad;
				} else if (index - 1 < upgradeList.itemList.Count) {
					skinDesc = upgradeList.itemList[index - 1].desc;
					GlobalDifficulty.fuelLoad = upgradeList.itemList[index - 1].fuelLoad;
				}
				LoadoutPanelManager.skinDesc = skinDesc;
			}
		}
	}

	/// <summary>
	/// Each material is requested at upgradeCode/index/materialName; for example, index 2 looks in
	/// the aircraft's folder under "2". Afterwards, the loaded set replaces defaultSkinMaterials,
	/// so later loads use the loaded materials' names.
	/// </summary>
	IEnumerator LoadMaterials(int index) {
		loadedSkinMaterials = new Material[defaultSkinMaterials.Length];
		for( int i = 0; i < defaultSkinMaterials.Length; i++) {
			string path = upgradeCode.ToString() + "/" + index.ToString ()+  "/" + defaultSkinMaterials[i].name;
			ResourceRequest request = Resources.LoadAsync(path);
			// Yielding each frame spreads loading over several frames instead of blocking.
			while (!request.isDone) {
				yield return 0;
			}
			loadedSkinMaterials[i] = request.asset as Material;
		}
		//finalize
		defaultSkinMaterials = loadedSkinMaterials;
		change_material_recursively (mainRenderGO, index);
		if (secondRenderGO) {
			change_material_recursively (secondRenderGO, index);
		}
		if (thirdRenderGO) {
			change_material_recursively (thirdRenderGO, index);
		}
	}
	
	void applySkin(int index) {
		// BroadcastMessage reaches every LoadMaterials method on this object and its children.
		// Because the method returns IEnumerator, Unity starts it as a coroutine.
		BroadcastMessage ("LoadMaterials", index);
	}
	
	void change_material_recursively(GameObject go, int index)
	{
		if (go ) {
			MeshRenderer mr = go.GetComponent<MeshRenderer> ();
			if(mr) {
				ArrayList arr = new ArrayList ();
				for (int i = 0; i < mr.materials.Length; i++) {
					for (int j = 0; j < loadedSkinMaterials.Length; j++) {
						// Renderer material instances carry an " (Instance)" suffix, so matching
						// uses Contains rather than equality.
						if(mr.materials[i].name.Contains(loadedSkinMaterials[j].name)) {
							arr.Add(loadedSkinMaterials[j]);
						}
					}
				}
				// Matches are counted across all slots and must equal the slot count, for example
				// 3 slots matching once each. Otherwise the renderer keeps its current materials.
				if(arr.Count == mr.materials.Length) {
					Material[] loadedSkinMaterials = new Material[arr.Count]; 
					arr.CopyTo(loadedSkinMaterials);
					mr.materials = loadedSkinMaterials;
				}
			}
			// Children are visited whether or not this object has a renderer.
			for(int j = 0; j < go.transform.childCount; j++){
				change_material_recursively(go.transform.GetChild(j).gameObject, index);
			}
		}
	}
}
