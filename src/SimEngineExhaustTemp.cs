/*
 * Each frame pulls exhaust temperature toward 1000 at a rate growing with the square of the
 * engine's RPM fraction, then toward 0 at a rate growing with forward airspeed squared.
 */
using UnityEngine;

public class SimEngineExhaustTemp : MonoBehaviour {
	public SimAircraft simAircraft;
	public SimTurbineEngine turbineEngine;
	
	public float exhaustTemp;
	private float enginePower,ramAir;
	private float tempMax = 1000;
	public float coolDownFactor = 0.005f;
    public float coolerSystemFactor = 0.01f;
    public float heatUpFactor = 0.1f;

	// Update is called once per frame
	void Update () 
	{
		enginePower = turbineEngine.engineRPM / turbineEngine.engineMaxRPM;
		ramAir = simAircraft.fwdAirspeed;
		
		exhaustTemp = Mathf.Lerp(exhaustTemp, tempMax, Time.deltaTime * enginePower * enginePower * heatUpFactor);
        exhaustTemp = Mathf.Lerp(exhaustTemp, 0f, Time.deltaTime * (ramAir * ramAir * coolDownFactor + coolerSystemFactor));
	}
}
