/*
 * Restores the saved country and aircraft choices from PlayerPrefs. FlagPrefLoad reads
 * CountrySelect and calls the matching FlagManager handler. If there is no saved country, it falls
 * back to the USA flag. AircraftPrefabLoad reads the per-country key that ShopManager.ItemClicked
 * writes, or picks a default, and hands the prefab name to ShopManager.ItemClicked.
 */
using UnityEngine;

public class PlayerPrefCheck : MonoBehaviour {
    public GameObject FlagButton;
    public GameObject ShopMenu;
    private string selectedCountry;
    private string aircraftPrefab;
	public string path_prefix = "DisplayModels/";	

	private string countryPrefabName; 
 
	// Use this for initialization
	void Start () { 
		FlagPrefLoad();
	} 
	
	public void FlagPrefLoad () {
        FlagManager flagManager = FlagButton.GetComponent<FlagManager>();
        if (PlayerPrefs.HasKey("CountrySelect"))
        {
            selectedCountry = PlayerPrefs.GetString("CountrySelect");
            // A stored value other than these four matches no branch, so no flag handler runs.
            if (selectedCountry == "USA")
            {
                flagManager.UsaFlagClicked();
            }
            else if (selectedCountry == "British")
            {
                flagManager.BritishFlagClicked();
            }
            else if (selectedCountry == "German")
            {
                flagManager.GermanFlagClicked();
            }
            else if (selectedCountry == "Japan")
            {
                flagManager.JapanFlagClicked();
            }
        }
        else
        {
            flagManager.UsaFlagClicked();
        }
    }

    public void AircraftPrefabLoad(string country)
    {
        ShopManager shopManager = ShopMenu.GetComponent<ShopManager>();
         // For example country "USA" gives the key "USAAircraftPrefabName1", the same key
         // ShopManager.ItemClicked writes.
         countryPrefabName = country+ "AircraftPrefabName1";

        if (PlayerPrefs.HasKey(countryPrefabName))
        {
            aircraftPrefab = PlayerPrefs.GetString(countryPrefabName);

        }
        else
        {
            Debug.Log ("********************************************* First Time Loading *************************************");
            // A country outside these four leaves aircraftPrefab at whatever it held before, null
            // on the first call.
            if(country == "USA"){
                aircraftPrefab = "Aircrafts/Displays/US/fighter1_1_P35_display_prefab";
            }
            if (country == "British") {
                aircraftPrefab = "Aircrafts/Displays/BRITISH/fighter2_1_Hurricane_Mk1_display_prefab";
            }
            if(country == "German") {
                aircraftPrefab = "Aircrafts/Displays/GERMAN/bomber_1_Stuka_display_prefab";
            }
            if(country == "Japan") {
                aircraftPrefab = "Aircrafts/Displays/JAPAN/fighter_1_A5M4_display_prefab";
            }
        }
                shopManager.ItemClicked(aircraftPrefab);
    }
}
