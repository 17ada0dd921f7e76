/*
 * Chooses horsepower from the stored engine upgrade index, or the default when no key exists, and
 * broadcasts it as SetEngineHP to the engine object and its children.
 */
using UnityEngine;

public class UpgradableEngineGeneric : MonoBehaviour {

	public bool testClearKey;
	
	public AircraftLockUnlock.StoreAircraft upgradeCode;
	public float powerHP;
	public int upgradeIndex;
	
	public GameObject goEngine;
	
	public float defaultEngineHP;
	public float[] upgradeEngineHPs;
	
	// Use this for initialization
	void Start () {
		
		string key = upgradeCode.ToString() + "_" + UpgradeList.UpgradeType.Engine.ToString();
		
		if (VelnodexCloud.HasKey(key))
		{
			this.upgradeIndex = VelnodexCloud.GetInt(key);
			// The stored index is used directly as the array position, with no range adjustment.
			powerHP = upgradeEngineHPs[upgradeIndex];
		}
		else
		{
			powerHP = defaultEngineHP;
		}
		
		goEngine.BroadcastMessage("SetEngineHP", powerHP);

	}

}
