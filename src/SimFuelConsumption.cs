/*
 * Once a second, fuel flow is estimated from whichever thrust source is assigned. The burn is
 * drawn from drop tanks first, then from the internal tank, and the rigidbody mass is set to empty
 * weight plus internal fuel. Drop tanks are found by a handshake: SlowStart broadcasts
 * DropTankIden to each rack, and each SimFuelDropTank answers with DropTankReply, which registers
 * it. When both stores are empty, EngineOff is sent to the engine. AI aircraft and unlimited-fuel
 * settings skip consumption entirely.
 */
using UnityEngine;
using System.Collections;

public class SimFuelConsumption : MonoBehaviour {

	public bool isAI = false;
	public bool isUnlimitedFuel = false;

	public SimPropThrust simPropThrust;
	public SimJetThrust simJetThrust;
	public SimHeliRotor simHeliRotor;
	public Rigidbody aircraftRigid;
	public GameObject[] dropTankRacks;
	public SimTurbineEngine simTurbineEngine;

	[HideInInspector]
	public float emptyWeight = 9500.0f;
	public float maxIntFuel = 4500.0f;
	public float currentIntFuel;

	public float currentExtFuel;

	public float totalFuel;
	public float fuelPercent;

	public float TSFC = 214.2f;
	public float TSFC_wet = 214.2f;
	public float fuelDensity  = 0.81f;

	public float flowRate_L_per_second = 0f;
	public float flowRate_kg_per_hour = 0f;
	public float flowRate_idle_kg_per_hour;
	
	private UnityEngine.UI.Text txtFuelPercent;

	public ArrayList dropTanksList = new ArrayList();
	
	void SetAIAircraft(){
		isAI = true;
	}
	
	void Awake(){
	}
	
	void Start () {
		if (!isAI){
			AdvancedTouchControlController TCC = FindObjectOfType<AdvancedTouchControlController>();
			txtFuelPercent = TCC.textFuelPercent;
			if (GlobalNetwork.isUnlimitedFuel || GlobalNetwork.isNoFuelDisplay)
			txtFuelPercent.gameObject.SetActive(false);
			else
			txtFuelPercent.gameObject.SetActive(true);
		}
		
		// Dividing capacity by the scale here and multiplying mass by it in SlowUpdate keeps
		// full-tank weight unchanged: 4500 at scale 2 becomes 2250, which weighs as much as 4500.
		maxIntFuel = maxIntFuel / GlobalDifficulty.fuelConsumptionScale;
		currentIntFuel = maxIntFuel * GlobalDifficulty.fuelLoad;
		
		InvokeRepeating("SlowUpdate", 1f, 1f);
		Invoke ("SlowStart", 5f);
		
		// Read before any fuel mass is added, so the rigidbody's configured mass becomes the empty
		// weight.
		emptyWeight = aircraftRigid.mass;
	}
	
	void SlowStart(){
		currentIntFuel = maxIntFuel * GlobalDifficulty.fuelLoad;

		foreach (GameObject dropTank in dropTankRacks){
			dropTank.BroadcastMessage("DropTankIden", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	IEnumerator ReLoad(){
		
		// The handshake is re-run after 3 s, so tanks whose SimFuelDropTank component was removed
		// by Fire do not rejoin.
		dropTanksList.Clear();
		
		yield return new WaitForSeconds(3f);
		
		SlowStart();
	}
	
	void ReFuel(){
		currentIntFuel = maxIntFuel;
	}
	
	void DropTankReply(SimFuelDropTank dropTank){
		if (!dropTanksList.Contains(dropTank))
		dropTanksList.Add(dropTank);
		
		// 1 only marks that external fuel exists; the next SlowUpdate replaces it with the summed
		// litres.
		currentExtFuel = 1f;
	}
	
	// Fuel Consumption doesn't need realtime update, one second is more than enough
	
	
	void SlowUpdate () {
		
		
		// Returning here also leaves the fuel display and the mass unchanged.
		if (GlobalNetwork.isUnlimitedFuel || isUnlimitedFuel || isAI)
		return;
		
	
		if (txtFuelPercent)
		txtFuelPercent.text = string.Format("{0:0.0}%",fuelPercent);
		
		aircraftRigid.mass = emptyWeight + currentIntFuel*fuelDensity*GlobalDifficulty.fuelConsumptionScale;

		// These checks run in order, so if several sources are assigned the last one present wins:
		// heli over prop, prop over jet.
		if (simJetThrust){
			if (simTurbineEngine.afterBurner)
			flowRate_kg_per_hour = simJetThrust.engineThrust/1000f*TSFC_wet;
			else
			flowRate_kg_per_hour = simJetThrust.engineThrust/1000f*TSFC;
		}
		if (simPropThrust)
		flowRate_kg_per_hour = simPropThrust.enginePowerHP*simTurbineEngine.enginePercent*TSFC*0.453592f;
		if (simHeliRotor)
		flowRate_kg_per_hour = simHeliRotor.liftForce*TSFC/2;
		// Below idle flow, a running engine burns the idle amount and a stopped engine burns
		// nothing.
		if (flowRate_kg_per_hour < flowRate_idle_kg_per_hour){
			if (simTurbineEngine.engineON)
			flowRate_kg_per_hour = flowRate_idle_kg_per_hour;
			else
			flowRate_kg_per_hour = 0;
		}
		// Divides by density and 3600 to get litres per second: 10710 / 0.81 / 3600 ≈ 3.67.
		flowRate_L_per_second =  flowRate_kg_per_hour/fuelDensity/3600f;
			
		// Destroyed tanks test false, so they are left out both of this count and of the drain
		// loop.
		int numDropTanks = 0; foreach (SimFuelDropTank d in dropTanksList) if (d) numDropTanks++;
		// The burn is split evenly across the live tanks, so two tanks each lose about 1.84 of
		// 3.67 L. Once their sum is zero or below, the internal tank pays from the next tick.
		if (currentExtFuel > 0f){
			currentExtFuel = 0f;
			for (int i=0; i<dropTanksList.Count; i++){
				SimFuelDropTank tmpDropTank = (SimFuelDropTank) dropTanksList[i];
				if (tmpDropTank){
				tmpDropTank.currentFuel_L = tmpDropTank.currentFuel_L - flowRate_L_per_second/numDropTanks;
				currentExtFuel = currentExtFuel + tmpDropTank.currentFuel_L;
				}
			}
		}
		else if (currentIntFuel > 0f){
		// existing function reducing int fuel
			currentIntFuel = currentIntFuel - flowRate_L_per_second;
		}
		else {
			// Sent again every second while both stores stay empty; without options, Unity logs an
			// error if nothing handles it.
			simTurbineEngine.BroadcastMessage("EngineOff");
		}
		
		// Update Total Fuel
		totalFuel = currentIntFuel + currentExtFuel;
		// This is a percentage of internal capacity only, so full drop tanks can push it past 100.
		fuelPercent = totalFuel/maxIntFuel*100f;
		
	}
}
