/*
 * SASChange, called by ShopManager, shows the selected aircraft's name and its speed, armament and
 * survivability on sliders. Every frame, Update searches the scene for UpgradeList objects and
 * keeps the last one found of each type. It shows each type's default description, and also copies
 * the weapon one to LoadoutPanelManager.loadoutDesc.
 */
using UnityEngine;

using UnityEngine.UI;

public class SASManager : MonoBehaviour {

    public Slider SpeedSlider;
    public Slider ArmamentSlider;
    public Slider SurvivabilitySlider;
     public Text AircraftText;

	public Text engineText;
	public Text weaponText;
	public Text miscText;
    UpgradeList engineUpgrade;
	UpgradeList weaponUpgrade;
	UpgradeList miscUpgrade;
	
       public void SASChange(AircraftInfo aircraft){
    	
                SpeedSlider.value = aircraft.speed;
                ArmamentSlider.value = aircraft.arm;
                SurvivabilitySlider.value = aircraft.survival;
                AircraftText.text = aircraft.aircraftName;
	}
    void Update()
    {
        // A list found in an earlier frame stays in its field; once destroyed it tests false below
        // and its text stops updating.
        UpgradeList[] upgradeObjs = FindObjectsOfType<UpgradeList>();
        foreach (UpgradeList go in upgradeObjs)
        {
            if (go.upgradeType == UpgradeList.UpgradeType.Engine)
            {
                engineUpgrade = go;
            }
			if (go.upgradeType == UpgradeList.UpgradeType.Weapon)
			{
				weaponUpgrade = go;
			}
			if (go.upgradeType == UpgradeList.UpgradeType.Misc)
			{
				miscUpgrade = go;
			}
        }
		if (engineUpgrade)
           engineText.text = engineUpgrade.defaultItemDesc; 
		if (weaponUpgrade)
           weaponText.text = weaponUpgrade.defaultItemDesc;
		if (miscUpgrade)
           miscText.text = miscUpgrade.defaultItemDesc;
		if (weaponUpgrade)
			LoadoutPanelManager.loadoutDesc = weaponUpgrade.defaultItemDesc;
    }

}
