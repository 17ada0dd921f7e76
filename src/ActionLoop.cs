using UnityEngine;

public class ActionLoop : MonoBehaviour {

    public SimPlaneAutoPilot autopilot;
    public SimAircraft          aircraft;
    public bool halfLoop = false;
    public bool reportComplete;
    public float minSpeed = 200;


    void OnEnable (){
        //abort action if plane is too slow to do a loop
        if (aircraft.fwdAirspeed <minSpeed){
            gameObject.SetActive(false);
            return;
        }

        // Pitch and bank limits of 180 and a target 10000 above the current altitude keep the
        // climb going past vertical.
        autopilot.maxPitchAngle = 180;     //full loop
        autopilot.setASL = aircraft.altitude + 10000;
        autopilot.maxBankAngle = 180;
        autopilot.headingLCK = false;
        autopilot.enableElevatorControl = true;

        InvokeRepeating ("Update_Stage1", .1f,.1f);
    }

    /// <summary>
    /// Waits for pitch above 80 before checking for recovery, so the starting pitch cannot end the
    /// loop at once.
    /// </summary>
    void Update_Stage1 () {
        if (aircraft.pitchAngle >80f){
            CancelInvoke ("Update_Stage1");
            InvokeRepeating ("Update_Stage2", .1f, .1f);
        }
    }

    void Update_Stage2 () {
        if (halfLoop){
            //half loop only
            if (aircraft.pitchAngle <=20){
                // Half loop ends once pitch has come back down to 20 or less.
                CancelInvoke ("Update_Stage2");
                gameObject.SetActive(false);
            }
        }else{


            //full loop
            if (aircraft.pitchAngle>=-20 && aircraft.pitchAngle<=20 && Mathf.Abs(aircraft.bankAngle)<90){
                // Full loop ends upright within 20 of level, after the back half, and the autopilot
                // holds the exit altitude.
                autopilot.setASL = aircraft.altitude;
                CancelInvoke ("Update_Stage2");
                gameObject.SetActive(false);
            }
        }
    }

    void OnDisable (){
        // Runs on every exit, including the slow-speed abort: pitch limit back to 10 and wings
        // level.
        autopilot.maxPitchAngle = 10;
        autopilot.setBankAngle = 0;

        if (reportComplete){
            Debug.Log ("AI Completed a loop");
            SendMessageUpwards("ActionCompleted");
        }
    }
}
