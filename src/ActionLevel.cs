/*
 * Levels the plane in one shot: on enable it takes the current airspeed and altitude as autopilot
 * targets, rolls wings level, leaves pitch to the autopilot unless glideMode is set, optionally
 * reports ActionCompleted, then deactivates itself at once.
 */
using UnityEngine;

public class ActionLevel : MonoBehaviour {

    public SimPlaneAutoPilot autopilot;
    public SimAircraft          aircraft;
    public bool glideMode = false;
    public bool reportCompleted = false;

    void OnEnable(){
        autopilot.setAirSpeed = aircraft.fwdAirspeed;
        autopilot.enable_AutoThrottle = true;
        autopilot.headingLCK = false;
        autopilot.setBankAngle = 0;
        if (glideMode){
            autopilot.enableElevatorControl = false;
        }else{
            autopilot.enableElevatorControl = true;
        }
            

        autopilot.setASL = aircraft.altitude;

        if (reportCompleted){
            Debug.Log ("AI Completed leveling");
            SendMessageUpwards("ActionCompleted");
        }



        gameObject.SetActive(false);
    }
}
