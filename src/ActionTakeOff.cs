/*
 * Runs a take-off: heading lock, full throttle, a target speed, and a target altitude
 * levelOffAlt_AGL + 100 above the start under a low vertical speed cap. Stage1 sends ToggleGear
 * once and raises the climb cap once past landingGearUp_AGL, and after levelOffAlt_AGL above the
 * start it deactivates the action a little later, reporting OnTakeOffCompleted.
 */
using UnityEngine;

public class ActionTakeOff : MonoBehaviour {

    public SimAircraft   aircraft;
    public SimPlaneAutoPilot  autopilot;
    public SimAircraftControl controls;
    private float   initial_ALT;
    public float takeoffSpeed = 1000;
    public float levelOffAlt_AGL = 150;
    public float verticalSpeedLimitTakeoff = 5;
    public float verticalSpeedLimitInitialClimb = 50;

    public float landingGearUp_AGL = 5;
    private bool gearDown = true;

    void OnEnable(){
        autopilot.headingLCK = true;
        initial_ALT = aircraft.altitude;

        //set target speed & throttle
        autopilot.setAirSpeed = takeoffSpeed;
        controls.inputThrottle =1;

        //gradually climb to a certain alt
        autopilot.setASL = initial_ALT + levelOffAlt_AGL + 100;
        autopilot.verticalSpeedLimit = verticalSpeedLimitTakeoff;

        // The repeat interval is drawn once per enable, between 1 and 3 s.
        InvokeRepeating ("Stage1", 1,Random.Range (1f,3f));
    }

    void Stage1(){
        if (gearDown && aircraft.altitudeAGL >= landingGearUp_AGL){
            autopilot.verticalSpeedLimit = verticalSpeedLimitInitialClimb;  //increase climb rate for 1st climb

            gearDown = false;
            aircraft.BroadcastMessage ("ToggleGear", SendMessageOptions.DontRequireReceiver);
        }

        if (aircraft.altitude >= initial_ALT + levelOffAlt_AGL){
            // Integer Random.Range gives a 0 to 4 s delay. Example: starting at 20 with the
            // default 150, this fires at 170 while the autopilot aims for 270.
            Invoke ("LateDisable", Random.Range(0,5));
        }
    }


    void LateDisable(){
        gameObject.SetActive(false);
    }


    void OnDisable(){
        SendMessageUpwards("OnTakeOffCompleted", SendMessageOptions.DontRequireReceiver);
    }

}
