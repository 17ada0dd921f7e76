/*
 * Starts a climb by giving the autopilot a target altitude climbDeltaALT above the current one,
 * for example 3000 + 1000 = 4000, with full throttle, wings level, a 20 degree bank cap and a
 * vertical speed cap. CheckAlt polls every 0.5 s, and OnDisable tells ancestors OnClimbCompleted
 * without requiring a listener.
 */
using UnityEngine;

public class ActionClimb : MonoBehaviour {
    public SimAircraft aircraft;
    public SimAircraftControl control;
    public SimPlaneAutoPilot auto;
    public float climbDeltaALT = 1000;

    public float verticalSpeedLimit = 1000;


    void OnEnable(){
        control.inputThrottle = 1;
        auto.enable_AutoThrottle = false;
        auto.enableElevatorControl = true;
        auto.enableAileronControl = true;
        auto.setASL = aircraft.altitude + climbDeltaALT;
        auto.setBankAngle = 0;
        auto.maxBankAngle = 20;
        auto.verticalSpeedLimit = verticalSpeedLimit;

        InvokeRepeating ("CheckAlt", .5f, .5f);
    }

    void CheckAlt(){
        if (aircraft.verticalSpeed>0){
            gameObject.SetActive(false);
        }
    }

    void OnDisable(){
        Debug.Log ("AI Completed a climb");
        SendMessageUpwards("OnClimbCompleted", SendMessageOptions.DontRequireReceiver);
    }
}
