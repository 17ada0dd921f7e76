/*
 * Steers an AI aircraft with pitch torque alone. Update reads the SimAircraft state and computes a
 * torque aimed at staying near minAGL, and FixedUpdate applies that torque to the Rigidbody on
 * each physics step.
 */
using UnityEngine;

public class SimAircraft_AI : MonoBehaviour
{
    public SimAircraft aircraft;
    Transform t;
    //Pitch, Roll Controls *************
    public float pitchControl;
    public float rollControl;
    float pitchTorque;
    float rollTorque;
    public float stablizerConst = 10;
    public float maxPitchTorque = 100000;
    public float maxRollTorque = 100000;
    public float targetAlt_m = 2000;
    public float targetHeading = 284;
    public float minAGL = 1000;
    public float maxPitchAngle = 60;

    public float myHeading;
    public float myASL;
    public float myAGL;
    public float myAirspeed_kts;
    public float myPitchAngle;
    public float myBankAngle;

    // Use this for initialization
    void Start()
    {
        t = transform;
    }

    // Update is called once per frame
    void Update()
    {

        myASL = aircraft.altitude;
        myAGL = aircraft.altitudeAGL;
        myHeading = t.eulerAngles.y;
        // 1.9438444 converts metres per second to knots.
        myAirspeed_kts = aircraft.fwdAirspeed * 1.9438444f;
        myPitchAngle = aircraft.pitchAngle;
        myBankAngle = aircraft.bankAngle;

        // With minAGL 1000 and an AGL of 950 this gives 0.5, so the target pitch is 30°; at a
        // pitch of 10° the control is (30-10)/60 = 0.33. At 100 m or more above minAGL the factor
        // is -1, which aims 60° nose down.
        float altErrFactor = Mathf.Clamp((minAGL - myAGL) * 0.01f, -1f, 1f); //meter
        pitchControl = (maxPitchAngle * altErrFactor - myPitchAngle) / maxPitchAngle;

        rollControl = 0;


        pitchTorque = pitchControl * maxPitchTorque;
        rollTorque = rollControl * maxRollTorque;

    }

    void FixedUpdate()
    {
        // Pitch torque is negated because a positive rotation about Unity's x axis pitches the
        // nose down.
        GetComponent<Rigidbody>().AddRelativeTorque(new Vector3(-pitchTorque, 0, rollTorque));
    }


}
