/*
 * Runs the aircraft shop display. OnEnable shows the scroll list for the country saved under
 * CountrySelect, plus a one-time tutorial. ItemClicked swaps the displayed model for one loaded
 * from Resources and saves the choice per country. It sends the aircraft's stats to the SAS and
 * data panels and its details to shared static fields, then replaces the start button with the buy
 * button.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
    public LoadoutPanelManager loadoutPanelManager;
    public GameObject startButton;
    public GameObject buyButton;

    public GameObject aircraftPanel;
    public GameObject SASPanel;
    public GameObject airCraftPosition;
    public GameObject upgradePanel;
    public GameObject dataPanel;
    public GameObject tutorial;	
    public GameObject displayPrefab;
	public string path_prefix = "DisplayModels/";
	
	/// <summary>
	/// Indexed by country: 0 British, 1 German, 2 Japan, 3 USA; OnEnable needs at least four
	/// entries.
	/// </summary>
	public GameObject[] CountryScrollRect;

	void OnEnable() {	
		// Upper-cased so stored "British" matches "BRITISH"; a missing key gives an empty string,
		// which leaves all four lists hidden.
		string  country = PlayerPrefs.GetString("CountrySelect").ToUpper();
		
		//For each country, there should be a specific scroll rect
		CountryScrollRect[0].SetActive(false);		
		CountryScrollRect[1].SetActive(false);		
		CountryScrollRect[2].SetActive(false);		
		CountryScrollRect[3].SetActive(false);
		
		switch(country) {
		case "BRITISH":
			CountryScrollRect[0].SetActive(true);
			break;
		case "GERMAN":
			CountryScrollRect[1].SetActive(true);
			break;
		case "JAPAN":
			CountryScrollRect[2].SetActive(true);
			break;
		case "USA":
			CountryScrollRect[3].SetActive(true);
			break;
		}
		
		if(tutorial) {
			// The key comes from the object name, for example an object named Shop uses
			// "Shop_first_time".
			if(!PlayerPrefs.HasKey(this.name + "_first_time")) {
				tutorial.SetActive(true);
				PlayerPrefs.SetInt(this.name + "_first_time", 1);			
			}
		}
	}
	
    public void ItemClicked(string aircraftDisplayPrefabName)
    {
   		// this if-statement just for shop to destroy the previous one to save memory from 600 to 500s
	    	if(displayPrefab!=null) {
	    		Destroy(displayPrefab);
	    		Resources.UnloadUnusedAssets();
	    	}
        LoadoutPanelManager.strAircraftDisplayPrefabName = aircraftDisplayPrefabName;
		
		string  country = PlayerPrefs.GetString("CountrySelect");
		// Falls back to USA with no saved country, the same default PlayerPrefCheck uses.
		if(!PlayerPrefs.HasKey("CountrySelect")) country = "USA";
		string countryPrefabName = country + "AircraftPrefabName1";
	
		Debug.Log ("country prefab name " + countryPrefabName);
		
		// Saved so a later PlayerPrefCheck.AircraftPrefabLoad picks this aircraft for the country.
		PlayerPrefs.SetString(countryPrefabName, aircraftDisplayPrefabName);
		  
	   	  // The prefab name is appended to path_prefix and loaded from a Resources folder; a name
	   	  // not found there leaves loadGo null.
	   	  string path = path_prefix +aircraftDisplayPrefabName;
     	  Debug.Log("Loading Aircraft at: "+path);

         GameObject loadGo = Resources.Load(path) as GameObject;
         displayPrefab = (GameObject)Instantiate(loadGo);
         if (airCraftPosition != null)
         {
             displayPrefab.SetActive(true);
             displayPrefab.transform.parent = airCraftPosition.transform;
             displayPrefab.transform.position = airCraftPosition.transform.position;
         }
         else
         {
             // With no mount point the model is placed far below the scene, out of view, while its
             // AircraftInfo can still be read.
             displayPrefab.transform.position = new Vector3(0, -100000, 0);
         }

		AircraftInfo aircraft = displayPrefab.GetComponent<AircraftInfo>();
        // The data panel is updated only when aircraftPanel is set.
        if (aircraftPanel)
        {
			aircraftPanel.SetActive(true);
			SASManager sasManager = aircraftPanel.GetComponent<SASManager>();
			sasManager.SASChange(aircraft);

            DataPanelManager dataPanelManager = dataPanel.GetComponent<DataPanelManager>();
            dataPanelManager.DataPanelChange(aircraft);
        }
	  GlobalGamePlayInterface.playerPrefabName = aircraft.playerPrefabName;
	  GlobalGamePlayInterface.playerAircraftType = aircraft.type;

       LoadoutPanelManager.vehicleDescName = aircraft.aircraftName; 
       LoadoutPanelManager.vehicleCode = aircraft.myAircraftCode.ToString(); 
       LoadoutPanelManager.allowFuelConfig = aircraft.allowFuelConfig;
	   // Runs after allowFuelConfig and the other static fields above are set.
	   loadoutPanelManager.LoadFuelSetting ();
	   
	   BuyButtonActive();
	}


    public void BuyButtonActive()
    {
        if (startButton)
        {
            startButton.SetActive(false);
        }
        if (buyButton)
        {
            buyButton.SetActive(true);
        }
    }
}
