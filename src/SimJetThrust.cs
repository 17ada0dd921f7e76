using UnityEngine;

/// Jet engine output thrust in (N)
/*! \SimJetThrust Class controls the engine model for jet aircraft
 * This class attached to the aircraft gameobject and 
 * affecting flight dynamics with force/torque calculated using
 * current aircraft parameter and settings. Vital parameter for Jet jechanics.
 */
public class SimJetThrust : MonoBehaviour {

	/// Atmosphere reference /see SimAtmosphere
	/// Reference to current SimAtmosphere class /see SimAtmosphere
	public SimAtmosphere atmosphere;
	
	/// Turbine Engine reference /see  SimTurbineEngine
	/// Reference to current SimTurbineEngine /see SimTurbineEngine
	public SimTurbineEngine turbineEngine;
	
	/// Aircraft reference /see SimAircraft
	/// Reference to current SimAircraft class /see SimAircraft
	public SimAircraft aircraft;
	
	/// ThrustForce (N) 
	/// What is RPM_Thurst_Ratio , AfterBurnerThrust?  \see RPM_Thurst_Ratio, AfterBurnerThrust
	public float thrustForce;
	
	/// The thrust output by the engine
	public float engineThrust;
	
	/// aircraft's Rigidbody component
	private Rigidbody aircraftRig;
	
	/// Transform reference
	/// Caching for Transform object
	private Transform t;
	
	private float density;
	private float efficency;
	
	/// Ratio of thrust : RPM
	public float RPM_Thurst_Ratio = 1.0f;
	
	/// AfterBurner Thrust (N) 
	public float  AfterBurnerThrust  =  29410.0f;
	
	void Start () {
		
		t = transform;
		
		aircraftRig = aircraft.myRigid;
	}
	
	void Update () {
		
		// Higher efficency at high altitude
		
		efficency = Mathf.Min(aircraft.altitude / 20000f, 0.2f);
		density = atmosphere.density + efficency;

		// Fuel use reads this value, which excludes afterburner and density.
		engineThrust = turbineEngine.engineRPM*RPM_Thurst_Ratio*turbineEngine.enginePercent;
		if (turbineEngine.afterBurner)
		thrustForce = (engineThrust + AfterBurnerThrust) * density;
		else
		thrustForce = engineThrust * density;
	}
	
	
	void FixedUpdate(){
		// F = thrust force
		aircraftRig.AddForceAtPosition(thrustForce*t.forward, t.position);
	}
	
}
