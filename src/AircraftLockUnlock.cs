/*
 * Decides each frame whether the button for one store unit can be used, and tells the child button
 * components by broadcasting "ButtonEnabled" or "ButtonGrayed". In a scene whose name contains
 * "mainui" in any case, the unit counts as unlocked in four cases: the cloud store holds a key
 * equal to the enum member's name, isAlwaysUnlock is set, a "<name>_purchased" key exists, or the
 * build is a debug build. In other scenes, isFreeUnlock replaces the first two tests. The static
 * aircraftList mirrors the enum names as strings.
 */
using UnityEngine;

public class AircraftLockUnlock : MonoBehaviour {
	
	public bool isAlwaysUnlock = false;
	public bool isFreeUnlock = false;
	/// <summary>
	/// Declaration order fixes each member's integer value, and ToString() of the selected member
	/// is the exact key text used in storage lookups, so renaming a member changes which stored key
	/// is checked.
	/// </summary>
	public enum StoreAircraft {
		JAPAN_A5M,
		JAPAN_Ki43,
		JAPAN_A6M2,
		JAPAN_A6M3,
		JAPAN_Ki61,
		JAPAN_B5N2,
		
		US_P35,
		US_P40,
		US_P39,
		US_F4F,
		US_F6F3,
		SBD,
		HUDSON,
		P38,
		US_F6F5,					
		US_B25,
		US_P47B,
		US_F4U1,
		US_B26,
		
		UK_SPIT_MK1A,
		NAZI_BF_109E,
		NAZI_STUKA,
		UK_HAMPDEN,
		UK_HURRICANE_MK1,
		NAZI_BF_109F,
		NAZI_BF110,
		NAZI_HE111,
		UK_SPIT_MK2,
		UK_SPIT_MK5,
		NAZI_BF_109G,
		
		US_AA_20MM_SINGLE,
		UK_AA_20MM_SINGLE,
		JAP_AA_20MM_SINGLE,
		GER_AA_20MM_SINGLE,

		US_P47D,
		UK_HURRICANE_MK2,
		JAP_HURRICANE_MK2,
		NAZI_FW190_A3,

		US_P40B,
		UK_P40B,
		
		JAPAN_PREM_A6M2,
		JAPAN_PREM_KI_43,
		
		US_AA_40MM_DUAL,
		UK_AA_40MM_DUAL,
		GER_AA_40MM_DUAL,
		JAP_AA_40MM_DUAL,
		
		JAPAN_G4M1,
		JAP_TANK_TYPE_95,
		US_TANK_M3_STUART,
		US_M4A1_SHERMAN,
		
		JAP_TANK_TYPE_97,
		US_M4A2_SHERMAN,
		
		JAPAN_PREM_KI_44,
		
		US_PREM_P40E,
		US_PREM_P38,
		US_PREM_P47B,
		US_PREM_B25,

		NAZI_PANZER_2,
		NAZI_PANZER_35,
		NAZI_PANZER_38,
		NAZI_PANZER_3E,

		NAZI_PANZER_3L,

		US_F4U1A,
		US_P47N,
		JAP_PREM_KI_84,
		JAP_KI_84,

		TYPE3_TANK,
		US_REWARD_P38
	};
		
	public StoreAircraft aircraftSelect;
	public bool isAvailableArcade = true;

	/// <summary>
	/// Lists the same names in the same order as StoreAircraft, so entry i matches the enum member
	/// whose integer value is i; a new member needs a matching entry at the same position here.
	/// </summary>
	public static string[] aircraftList = new string[]{
			  "JAPAN_A5M" 
			, "JAPAN_Ki43" 
			, "JAPAN_A6M2" 
			, "JAPAN_A6M3" 
			, "JAPAN_Ki61" 
			, "JAPAN_B5N2" 
			
			, "US_P35" 
			, "US_P40" 
			, "US_P39" 
			, "US_F4F" 
			, "US_F6F3" 
			, "SBD" 
			, "HUDSON" 
			, "P38" 
			, "US_F6F5" 					
			, "US_B25" 
			, "US_P47B" 
			, "US_F4U1" 
			, "US_B26" 
			
			, "UK_SPIT_MK1A" 
			, "NAZI_BF_109E" 
			, "NAZI_STUKA" 
			, "UK_HAMPDEN" 
			, "UK_HURRICANE_MK1" 
			, "NAZI_BF_109F" 
			, "NAZI_BF110" 
			, "NAZI_HE111" 
			, "UK_SPIT_MK2" 
			, "UK_SPIT_MK5" 
			, "NAZI_BF_109G" 
			
			, "US_AA_20MM_SINGLE" 
			, "UK_AA_20MM_SINGLE" 
			, "JAP_AA_20MM_SINGLE" 
			, "GER_AA_20MM_SINGLE" 

			, "US_P47D" 
			, "UK_HURRICANE_MK2" 
			, "JAP_HURRICANE_MK2" 
			, "NAZI_FW190_A3"   

			, "US_P40B" 
			, "UK_P40B" 
			
			, "JAPAN_PREM_A6M2" 
			, "JAPAN_PREM_KI_43" 
			
			, "US_AA_40MM_DUAL" 
			, "UK_AA_40MM_DUAL" 
			, "GER_AA_40MM_DUAL" 
			, "JAP_AA_40MM_DUAL" 
			
			, "JAPAN_G4M1" 
			, "JAP_TANK_TYPE_95" 
			, "US_TANK_M3_STUART" 
			, "US_M4A1_SHERMAN" 
			
			, "JAP_TANK_TYPE_97" 
			, "US_M4A2_SHERMAN" 
			
			, "JAPAN_PREM_KI_44" 
			
			, "US_PREM_P40E" 
			, "US_PREM_P38" 
			, "US_PREM_P47B" 
			, "US_PREM_B25" 

			, "NAZI_PANZER_2" 
			, "NAZI_PANZER_35" 
			, "NAZI_PANZER_38" 
			, "NAZI_PANZER_3E" 
			
			, "NAZI_PANZER_3L" 
			
			, "US_F4U1A" 
			, "US_P47N" 
			, "JAP_PREM_KI_84" 
			, "JAP_KI_84" 
			
			, "TYPE3_TANK" 
			, "US_REWARD_P38" 
		}; // end of array

	/// <summary>
	/// Starts grayed so the button cannot be tapped before the first Update decides the lock state.
	/// </summary>
	void Awake () {
		BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver );
	}
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		// The name is lowered before the test, so both "MainUI" and "mainui_store" take this
		// branch.
		if( Application.loadedLevelName.ToLower().Contains("mainui")){
			// check VelnodexCloud
			if ( 
				VelnodexCloud.HasKey ( aircraftSelect.ToString() ) || isAlwaysUnlock || Is_Item_Purchased(aircraftSelect.ToString()) || Debug.isDebugBuild) {// unlocked
					BroadcastMessage("ButtonEnabled", SendMessageOptions.DontRequireReceiver);
			} else {// locked
					BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver );
			}
		}else{
			// not lock or non-VelnodexCloud active ...
			if( isFreeUnlock || Is_Item_Purchased(aircraftSelect.ToString()) || Debug.isDebugBuild ){// unlocked
				BroadcastMessage("ButtonEnabled", SendMessageOptions.DontRequireReceiver );
			}else{// locked
				BroadcastMessage("ButtonGrayed", SendMessageOptions.DontRequireReceiver );
			}
		}
		
	}

	/// <summary>
	/// Appends "_purchased" to the key, so "US_P40" is checked as "US_P40_purchased"; only whether
	/// the key exists matters, not its stored value.
	/// </summary>
	public static bool Is_Item_Purchased ( string itemKey ) {
		return VelnodexCloud.HasKey ( itemKey + "_purchased" );
	}
}
