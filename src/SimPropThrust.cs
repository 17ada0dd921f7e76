/*
 * Computes thrust each frame from engine RPM, power and enginePercent. Each physics step applies
 * the latest value along this transform's forward axis, at its position, on the aircraft's
 * rigidbody.
 */
using UnityEngine;

public class SimPropThrust : MonoBehaviour
{
    public SimAtmosphere atmosphere;
    public float thrustForce;
    public SimTurbineEngine turbineEngine;
    public SimAircraft aircraft;

    public float engineThrust;
    float density;
    public float topspeed_kmh;
    Rigidbody aircraftRig;

    float efficency;
    public float enginePowerHP = 1200f;

    float propEfficiencyConst = 0.004f;

    public float speed_limit_factor = 1.0f;

    Transform t;

    void Start()
    {
        t = transform;
        aircraftRig = aircraft.myRigid;
        topspeed_kmh = aircraft.topSpeed_kmh;
    }
    void Update()
    {
        engineThrust = turbineEngine.engineRPM * propEfficiencyConst * enginePowerHP * turbineEngine.enginePercent;
        // The factor stays at 1 until airspeed * 3.6 exceeds topspeed_kmh by more than 1. Above
        // that it divides the thrust: 540 against 500 divides by 40.
        speed_limit_factor = Mathf.Max(aircraft.fwdAirspeed * 3.6f - topspeed_kmh, 1.0f); 

        thrustForce = engineThrust / speed_limit_factor;
    }

    void FixedUpdate()
    {
        aircraftRig.AddForceAtPosition(thrustForce * t.forward, t.position);
    }
}
