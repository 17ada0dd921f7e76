/*
 * Holds one external tank's fuel and answers the aircraft's DropTankIden with a DropTankReply
 * carrying itself. Each second it sets its rigidbody mass from the remaining fuel, while
 * SimFuelConsumption draws currentFuel_L down.
 */
using UnityEngine;

public class SimFuelDropTank : MonoBehaviour {

	public float emptyWeight = 50f;
	public float maxFuel_L = 1268.0f;
	public float currentFuel_L = 1268.0f;
	public float fuelDensity  = 0.81f;
	
	void Start(){
	
	    // Scaled like the internal tank, so full-tank weight stays equal across difficulty
	    // settings.
	    maxFuel_L = maxFuel_L / GlobalDifficulty.fuelConsumptionScale;
	    currentFuel_L = maxFuel_L;
		
		InvokeRepeating("SlowUpdate", 1f, 1f);
	}
	
	void DropTankIden(GameObject source){
		source.BroadcastMessage("DropTankReply", gameObject.GetComponent<SimFuelDropTank>());
	}
	
	void SlowUpdate () {
	// Redo mass using current fuel levels
		if (GetComponent<Rigidbody>())
		GetComponent<Rigidbody>().mass = Mathf.Max(fuelDensity*GlobalDifficulty.fuelConsumptionScale*currentFuel_L, 0f) + emptyWeight;
	}
	
	void Fire(){
		// Removes only this component, so the tank stops answering DropTankIden and stops updating
		// its mass.
		Destroy(gameObject.GetComponent<SimFuelDropTank>());
	}
	
	void ReFuel(){
		currentFuel_L = maxFuel_L;
	}
}
