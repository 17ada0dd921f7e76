/*
 * Pushes the aircraft along this transform's forward axis with a thrust proportional to the
 * engine's RPM fraction and air density. The thrust is computed in Update and applied each physics
 * step.
 */
using UnityEngine;

public class SimJetThrust2 : MonoBehaviour {

	public SimAtmosphere atmosphere;
	public SimTurbineEngine turbineEngine;
	public SimAircraft aircraft;
		
	public float thrustForce;
	
	private Rigidbody aircraftRig;
	
	private Transform t;
	
	private float engineMaxRPM;
	
	public float engineMILThrust_N = 33800f; 
	
	void Start () {
		t = transform;
		aircraftRig = aircraft.myRigid;
		engineMaxRPM = turbineEngine.engineMaxRPM;
	}
	
	void Update () {
		// At 80% of max RPM and density 1, this gives 0.8 × 33800 = 27040 N.
		thrustForce = turbineEngine.engineRPM/engineMaxRPM*engineMILThrust_N*atmosphere.density;
	}
	
	
	void FixedUpdate(){
	
		aircraftRig.AddForceAtPosition(thrustForce*t.forward,t.position);
	}
	
}
