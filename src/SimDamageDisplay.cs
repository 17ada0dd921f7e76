/*
 * Once a second, shows the unit's rounded health percent, floored at 0, in the touch controller's
 * health text, unless the session turns off damage or its indicator.
 */
using UnityEngine;

public class SimDamageDisplay : MonoBehaviour {

	public SimDamagablePart damagablePart;	
	AdvancedTouchControlController aircraftControlInput;
	 // Use this for initialization
	void Start(){
		aircraftControlInput = FindObjectOfType<AdvancedTouchControlController>();
		
		if(GlobalNetwork.isNoDamage || GlobalNetwork.isNoDamageIndicator){			
		}else	
			InvokeRepeating("SlowUpdate", 0, 1);
	}

	void SlowUpdate(){
		aircraftControlInput.textHealthPercent.text = Mathf.Max (damagablePart.health_percent, 0) + "%";
	}
	
}
