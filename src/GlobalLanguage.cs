/*
 * Looks up UI phrases by enum key in a table separated by '~', which Start splits into alternating
 * key and text entries.
 */
using UnityEngine;

public class GlobalLanguage : MonoBehaviour {

	public static int languageIndex=0;
	
	public enum KeyPharses{
		EQUIPMENT_CHANGE_ONE_KILL,
		EQUIPMENT_TYPE_NOT_AVAILABLE,
		REFEREE_OBJECTIVE,
		VICTORY_TO_OUR_TEAM,
		BATTLE_LOST,
		AIRPLANE_AVAILABLE_5_KILL
	}
	
	static string[] lang;
	
	/// <summary>
	/// The kill count comes from HangarManager when this static field initializes, and the trailing
	/// '~' leaves an empty last entry.
	/// </summary>
	public static string langEN="EQUIPMENT_CHANGE_ONE_KILL~Unable to change equipment type unless you could score at least "+HangarManager.min_kill_count_to_switch_type+" kill!~EQUIPMENT_TYPE_NOT_AVAILABLE~This equipment type not available!~REFEREE_OBJECTIVE~Inflict maximum damage on the enemy force.~"+
						"VICTORY_TO_OUR_TEAM~Victory belongs to our team!~BATTLE_LOST~Battle lost!~AIRPLANE_AVAILABLE_5_KILL~The Enemy is leading 5 points,\nairplanes are available for Close Air Support!~"
						;
	
	
	public static string get_String(KeyPharses key){
		for(int i=0;i<lang.Length;i++){
			// Returns the element after the matching key, so BATTLE_LOST yields "Battle lost!".
			if(lang[i]==key.ToString())return lang[i+1];
		}
		return "Language Module Error";
	}
	
	void Start(){
	
		switch(languageIndex){
		case 0:
			lang=langEN.Split('~');
			break;
		default:
			break;
		}
	
	}
}
