/*
 * Dives to dive_delta_ALT below the starting altitude at full throttle with pitch capped at
 * maxDiveAngle, ending when CheckAltitude, polled every 0.1 s, sees the target reached or, if a
 * timer range is set, when the random timer runs out first.
 */
using UnityEngine;

public class ActionDive : MonoBehaviour {
    public SimPlaneAutoPilot autopilot;
    public SimAircraft          aircraft;
    public SimAircraftControl   control;

    public bool reportCompleted =false;

    public float minTimer;
    public float maxTimer;
    private float timer;

    private float targetAlt;
    public float dive_delta_ALT = 1000;
    public float maxDiveAngle = 45;

    void OnEnable (){
        // Either bound being positive enables the timer; float Random.Range draws a duration in
        // [minTimer, maxTimer].
        if (minTimer>0 || maxTimer>0){
            timer = Random.Range(minTimer,maxTimer);
            Invoke ("StopAction",timer);
        }
        // Example: starting at 4000 with the default 1000 gives a target of 3000.
        targetAlt = aircraft.altitude - dive_delta_ALT ;

        autopilot.enableElevatorControl = true;
        autopilot.setASL = targetAlt;

        autopilot.enable_AutoThrottle = false;
        autopilot.headingLCK = false;
        autopilot.maxPitchAngle = maxDiveAngle;


        control.inputThrottle = 1;
        InvokeRepeating ("CheckAltitude", .1f,.1f);
    }

    void CheckAltitude(){
        if (aircraft.altitude<=targetAlt){
            gameObject.SetActive(false);
        }
    }

    void StopAction(){
        gameObject.SetActive(false);
    }


    void OnDisable(){
        
        autopilot.enable_AutoThrottle = true;
        autopilot.setAirSpeed = aircraft.fwdAirspeed;

        if (reportCompleted){
            Debug.Log ("AI Completed a dive");
            SendMessageUpwards("ActionCompleted");
        }

    }
}
