/*
 * Applies the engine upgrade stored for this aircraft. It reads an index saved under the aircraft
 * code plus "Engine", keeps it within the list, and copies that entry's horsepower and manifold
 * pressure range onto the engine. When there is no key or no upgrades, the default specs are used
 * instead. The prop thrust gets the resulting horsepower, and the engine sound pitch is scaled by
 * the relative gain in power.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradableEngine : MonoBehaviour {


    public bool testClearKey;

    public AircraftLockUnlock.StoreAircraft upgradeCode;
    public float powerHP;
    public int upgradeIndex;

    public SimTurbineEngine engine;
    public SimPropThrust propThrust;

    public EngineSpecs defaultEngine;

    public List<EngineSpecs> upgradeEngines;


	// Use this for initialization
	void Start () {
        
        // For example, an aircraft code X produces the key "X_Engine".
        string key = upgradeCode.ToString() + "_" + UpgradeList.UpgradeType.Engine.ToString();

        if (VelnodexCloud.HasKey(key))
        {
            this.upgradeIndex = VelnodexCloud.GetInt(key);

            if(upgradeIndex >= upgradeEngines.Count)
            {
                // An index of 5 with 3 entries becomes 2; with an empty list it becomes 0, and the
                // branch below then uses the defaults.
                upgradeIndex = Mathf.Max(upgradeEngines.Count - 1, 0);
            }

            if(upgradeEngines.Count == 0)
            {
                powerHP = defaultEngine.powerHP;
                engine.pistonEngine_min_manifold_pressure_inHg = defaultEngine.min_man_pressure_inHg;
                engine.pistonEngine_max_manifold_pressure_inHg = defaultEngine.max_man_pressure_inHg;
            }
            else
            {
                powerHP = upgradeEngines[upgradeIndex].powerHP;
                engine.pistonEngine_min_manifold_pressure_inHg = upgradeEngines[upgradeIndex].min_man_pressure_inHg;
                engine.pistonEngine_max_manifold_pressure_inHg = upgradeEngines[upgradeIndex].max_man_pressure_inHg;
            }

        }
        else
        {
            powerHP = defaultEngine.powerHP;
            engine.pistonEngine_min_manifold_pressure_inHg = defaultEngine.min_man_pressure_inHg;
            engine.pistonEngine_max_manifold_pressure_inHg = defaultEngine.max_man_pressure_inHg;
        }

        propThrust.enginePowerHP = this.powerHP;
        // The pitch grows in proportion to the power gain: a 1000 HP default upgraded to 1200 HP
        // raises a pitch factor of 1.0 to 1.2.
        engine.engineSoundPitchFactor = engine.engineSoundPitchFactor + (engine.engineSoundPitchFactor * ((powerHP - defaultEngine.powerHP) / defaultEngine.powerHP));
	}
	
    [System.Serializable]
    public class EngineSpecs
    {
        public float powerHP;
        /// <summary>
        /// Pressures default to 15.5 and 29.9 inHg unless they are set in the inspector.
        /// </summary>
        public float min_man_pressure_inHg = 15.5f;
        public float max_man_pressure_inHg = 29.9f;
    }

}
