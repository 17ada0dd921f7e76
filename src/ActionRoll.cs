/*
 * Holds a bank angle through the autopilot for an optional random time, either keeping altitude
 * with a raised speed target or leaving the elevator free, and optionally raising the target
 * altitude by 2000 after 3 s; OnDisable returns to wings level with a 20 degree bank cap and
 * elevator control.
 */
using UnityEngine;

public class ActionRoll : MonoBehaviour {
    public SimPlaneAutoPilot  autopilot;
    public SimAircraft          aircraft;

    public float timeMin;
    public float timeMax;
    private float time;
    public bool reportCompleted;

    public bool maintainALT;
    public bool pullElevator;

    public float bankAngle = 45;
    public float minBankAngle;
    public float maxBankAngle;

    void OnEnable(){
        if (timeMin>0 || timeMax>0){
            time =Random.Range(timeMin,timeMax);
            Invoke ("StopAction", time);
    
        }

        // When either bound is positive the random value replaces bankAngle itself, so the
        // inspector value is lost for later enables.
        if (minBankAngle>0 || maxBankAngle>0){
            bankAngle = Random.Range(minBankAngle,maxBankAngle);
        }
        autopilot.headingLCK = false;
        autopilot.maxBankAngle = bankAngle;

        if (maintainALT){
            autopilot.enableElevatorControl = true;
            autopilot.setASL = aircraft.altitude;

            autopilot.enable_AutoThrottle = true;
            // A target 1000 above the current speed keeps auto-throttle asking for more power
            // throughout the roll.
            autopilot.setAirSpeed = aircraft.fwdAirspeed + 1000;
        }else{
            autopilot.enableElevatorControl = false;
           
        }

        if (pullElevator){
            Invoke ("PullElevator", 3);
        }
        

        autopilot.setBankAngle = bankAngle;
    }

    void PullElevator(){
        autopilot.setASL = aircraft.altitude + 2000;
    }


    void StopAction(){
        gameObject.SetActive (false);

    }

    void OnDisable(){
        autopilot.setBankAngle = 0;
        autopilot.maxBankAngle = 20;
        autopilot.enableElevatorControl = true;
        if (reportCompleted){
            Debug.Log ("AI Completed a roll");
            SendMessageUpwards("ActionCompleted");
        }

    }
}
