using UnityEngine;

/// <summary>
/// Store data for one aircraft or vehicle, plus the rule that unlocks the next one.
/// </summary>
public class AircraftInfo : MonoBehaviour
{

    public enum AircraftType
    {
        land_fighter,
        carrier_fighter,
        bomber,
        aa,
        tank,
        infantry,
        naval
    }


    public AircraftType type;
	public bool allowToPlayInArcadeMode = true;

    public AircraftLockUnlock.StoreAircraft myAircraftCode;

    public AircraftLockUnlock.StoreAircraft nextUnlockAircraft;
	/// <summary>
	/// 1 is allies, 0 is axis; Start copies it to Global.playerSide in MainUI only.
	/// </summary>
	public int aircraftSide = 1; // 1 for allies, 0 fore axis.

    public GlobalGamePlayInterface.TerrainID[] compatibleTerrains;

	public string aircraftName;
	public int tier_level; // -1 invalid or null; tier levels: 0+

	/// <summary>
	/// 0 makes the item free: the start button shows and it counts as owned for unlocking.
	/// </summary>
	public int price_in_gold = 1000;
	public int rent_in_xp = 20000;
	/// <summary>
	/// -1 or 0 hides the buy-with-XP button in BuyButtonManager.
	/// </summary>
	public int price_in_xp = -1;

	public string playerPrefabName;

	public string descriptionHeader;

	[Multiline]
	public string description; //description paragraph on the hangar

    [Multiline]
    public string spec; //aircraft specification on the hangar

	public Sprite aircraftImage;

	public float speed;
	public float arm;
	public float survival;
	public float avgBombWeight_kg;

	public float maxSpeed_kmh = 300f;
	public float avgGunCal_mm = 20f;
	public int gunCount = 2;
	public float maxHealth = 600f;


	public bool allowFuelConfig = true;

	public UpgradeList[] upgradeLists;
	public int total_upgrade;
	public int upgrade_purchased;

    void Awake()
    {
        // Tank and AA scale speed by 100 instead of 1000 and health by 10000 instead of 4000.
        // Example: default values 300 km/h, two 20 mm guns, 500 kg bombs and 600 health give 0.3,
        // 0.325 and 0.15.
        switch (type)
        {
            case AircraftType.tank:
            case AircraftType.aa:
                speed = maxSpeed_kmh / 100f;
                arm = avgGunCal_mm * gunCount / 200f;
                survival = maxHealth / 10000f;
                break;
            default:
                speed = maxSpeed_kmh / 1000f;
                arm = (avgGunCal_mm * gunCount + avgBombWeight_kg * 0.05f) / 200f;
                survival = maxHealth / 4000f;
                break;
        }

        // Passes the code down to every child script that has SetAircraftCode.
        BroadcastMessage("SetAircraftCode", myAircraftCode);
    }

    void Start()
    {
        if (Application.loadedLevelName == "MainUI")
            Global.playerSide = aircraftSide;

        Global.PlayerAircraftTierLevel = tier_level; //currently used for deciding the level of ground collision vulnerabilities and MAP boundary.

        // These globals hold the values from whichever AircraftInfo ran Start last.
        GlobalGamePlayInterface.compatibleTerrains = compatibleTerrains;
        GlobalGamePlayInterface.allowToPlayInArcadeMode = allowToPlayInArcadeMode;

    }

    void OnEnable()
    {
        Global.PlayerAircraftTierLevel = tier_level; //currently used for deciding the level of ground collision vulnerabilities and MAP boundary.
    }


    /// <summary>
    /// Runs every frame and recounts upgrades from scratch.
    /// </summary>
    void Update()
    {

        // When an aircraft names itself as the next unlock, no unlock happens.
        if (myAircraftCode == nextUnlockAircraft)
            return;

        // getting total upgrade and upgrade purchased from upgrade list
        total_upgrade = 0;
        upgrade_purchased = 0;
        foreach (UpgradeList ul in upgradeLists)
        {
            total_upgrade += ul.itemList.Count;
            upgrade_purchased += ul.upgradePurchasedCount();
        }

        // See if current upgrade has been purchased all and if purchased already
        if (upgrade_purchased >= total_upgrade)
        {

            // if original airplane has been purchased, or free for upgrade (price == 0)
            if (AircraftLockUnlock.Is_Item_Purchased(myAircraftCode.ToString()) || price_in_gold == 0)
            {
                //if next unlock airplane has not been unlocked before
                if (!VelnodexCloud.HasKey(nextUnlockAircraft.ToString()))
                {
                    VelnodexCloud.SetInt(nextUnlockAircraft.ToString(), 1);

                    // only display messages when upgrade list exists
                    if (total_upgrade > 0)
                    {
                        // Shown after 2 seconds, and only when there were upgrades to finish.
                        Invoke("ShowNextItemMessage", 2);
                    }
					switch (this.type)
					{
					case AircraftType.tank:
					case AircraftType.aa:
						// Tank and AA store 1 here, all other types store 0.
						PlayerPrefs.SetInt (HangarManager.key, 1);
						break;
					default:
						PlayerPrefs.SetInt (HangarManager.key, 0);
						break;
							
					}
                }

            }

        }

    }

	public void ShowNextItemMessage()
    {
        // Needs an object named "UI_controller" in the scene, or this fails on null.
        GameObject g = GameObject.Find("UI_controller");

        g.BroadcastMessage(MessageBoxCaller.MessageBox_Text, "Congrats! You have unlocked the next item! Take a look now?");
        g.BroadcastMessage(MessageBoxCaller.MessageBoxYESNO, this.gameObject); //broadcast to hangarManager

    }

    /// <summary>
    /// Finds both buttons by scene name, so renaming either one makes Find return null here.
    /// </summary>
    public void MsgBoxYesButton_clicked()
    {
        //back to island map
        GameObject.Find("Upgrade Button").GetComponent<MenuManager>().ReturnButtonClicked();

        //and then click on menu - hanger

        GameObject.Find("Hangar Button").GetComponent<MenuManager>().MenuButtonClicked();


       
    }

}
