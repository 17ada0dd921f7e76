/*
 * Marks a spawn point for one team and vehicle type, and sets isAct from the ownership of listed
 * bases. One second after an OnBaseChangeOnwer message, it checks the base ids in order.
 */
using UnityEngine;
using System.Collections;

public class SpawnLocation : MonoBehaviour {

	public AircraftInfo.AircraftType spawnType;
	public string locationName = "Location Name";
	public int team_id = 1;
	
	public bool isAct = true;
	
	public string spawnSpotNamePrefix = string.Empty;
	
	public string ownerHealthText;
	public bool hideFromMap;
	
	public int[] owner_condition_bases_id;
	
	void SetOwnerHealth(string str){
		
		ownerHealthText = str;
		
	}
	
	IEnumerator OnBaseChangeOnwer(){
		
		yield return new WaitForSeconds(1f);
		
		int[] bases_id = owner_condition_bases_id;
		
		foreach (int id in bases_id){
			// The loop stops at the first base owned by team_id. An enemy-owned base sets isAct
			// false but checking goes on, so ids {3, 5} with base 3 enemy-owned and base 5 owned
			// end true. An id that matches no active base leaves isAct unchanged.
			if (CheckConditionalBase(id)){
				
				break;
			}
		}
			
	}
	
	bool CheckConditionalBase(int owner_condition_base_id){
		
		
		BaseManagement[] bases = GameObject.FindObjectsOfType(typeof(BaseManagement)) as BaseManagement[];
		
		foreach (BaseManagement baseManagement in bases){
			
			if (baseManagement.gameObject.activeSelf
			    && baseManagement.baseID == owner_condition_base_id){
					      
				
				if (team_id == baseManagement.ownerTeamID){ // Acts
					isAct = true;
					
					return true;
					
				} else{
					isAct = false;
					
					return false;
				}
			}
			
		}
		
		return false;
		
	}
}
