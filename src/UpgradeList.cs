/*
 * Keeps a description of the current item for one upgrade category of one aircraft. For weapons
 * the item comes from the global loadout id. For the other categories it is the highest purchased
 * index, stored in VelnodexCloud under "<upgradeCode>_<upgradeType>". UpdateUpgradeSlotData,
 * reached through UpgradeManager's broadcast, rebuilds every shop panel of the same category from
 * itemList using the same key. upgradePurchasedCount reads that stored index too. Until
 * SetAircraftCode is called, upgradeCode holds its enum default.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeList : MonoBehaviour
{
    public enum UpgradeType
    {
        Engine,
        Weapon,
        Misc
    }

    public UpgradeType upgradeType;

    public float item_0_fuelLoad = 1.0f;
    [HideInInspector]
    public string defaultItemDesc;
    [Multiline]
    public string item_0_desc;
    public List<SlotCreater.Info> itemList;

    AircraftLockUnlock.StoreAircraft upgradeCode;

    void SetAircraftCode(AircraftLockUnlock.StoreAircraft code)
    {
        upgradeCode = code;
    }

	void Awake () {
        
	    
	}
	
	// Update is called once per frame
	void Update ()
	{

	    //Make sure the upgradeType get the coorespond 
	    if (upgradeType == UpgradeType.Weapon)
	    {
	        // Loadout id 0 means item_0; id n means itemList[n-1], so id 2 picks itemList[1]. Ids
	        // past the list leave the description unchanged.
	        if (Global.loadoutConfigID == 0)
	        {
	            defaultItemDesc = item_0_desc;
	        }
	        else if (Global.loadoutConfigID - 1 < itemList.Count)
	        {
                defaultItemDesc = itemList[Global.loadoutConfigID-1].desc;
	        }
	    }
	    else
	    {
            // This key is also written into each slot's upgradeCode, which is the key
            // UpgradeManager saves purchases under.
            string key = upgradeCode.ToString() + "_" + upgradeType.ToString();
            if (VelnodexCloud.HasKey(key))
            {
                int index = VelnodexCloud.GetInt(key);
                // A stored index past the end is clamped to the last item, so index 5 with 3 items
                // gives 2.
                if (index >= itemList.Count)
                {
                    index = Mathf.Max(itemList.Count - 1, 0); //clamp lower bound to 0;
                }

	            if (itemList.Count == 0)
	            {
	                defaultItemDesc = item_0_desc;
	            }
	            else
	            {
	                defaultItemDesc = itemList[index].desc;
	            }
              
            }
            else
            {
                defaultItemDesc = item_0_desc;
            }
        }
	}



    void UpdateUpgradeSlotData()
    {
        // The panel root is found by name on every call; if it is missing, the call logs an error
        // and changes nothing.
        GameObject menuPanel = GameObject.Find("Main Panels");
        if (menuPanel == null)
        {
            Debug.LogError("Cant find menuPanel");
            return;
        }
        MenuPanelRef panelRef= menuPanel.GetComponent<MenuPanelRef>();

        // Update slot's infomation
        foreach (GameObject panel in panelRef.refPanels)
        {
            var slotCreater = panel.GetComponent<SlotCreater>();
            // Only panels of this category are rebuilt. Clearing them first stops repeated
            // broadcasts from adding duplicate slots.
            if (slotCreater.upgradeType == upgradeType)
            {
                slotCreater.ClearList();

                for(int i=0;i<itemList.Count;i++)
                {
                    var slotItem = new SlotCreater.Info();
                    slotItem.desc = itemList[i].desc;
                    slotItem.price = itemList[i].price;
                    slotItem.icon = itemList[i].icon;
                    slotItem.upgradeCode = upgradeCode.ToString() + "_" + upgradeType.ToString();
                    // UpgradeManager.SlotClicked compares this position with the stored index.
                    slotItem.upgradeIndex = i;

                    slotCreater.itemList.Add(slotItem);

                }
                slotCreater.PopulateList();
            }

        }

    }

    /// <summary>
    /// The stored value is the highest index bought, so index 0 means one purchase, and no key
    /// means none.
    /// </summary>
    public int upgradePurchasedCount()
    {
        string key = upgradeCode.ToString() + "_" + upgradeType.ToString();
        if (VelnodexCloud.HasKey(key))
        {
            return VelnodexCloud.GetInt(key) + 1;
        }
        else
        {
            return 0;
        }
    }

}
