/*
 * Flies a barrel roll as a chain of stages, each polled every 0.1 s by InvokeRepeating and
 * cancelled once its condition holds: pitch up to 50 degrees, hand a left or right roll to
 * ActionController, pass 90 degrees of bank, then come back within 20 degrees of level. Stage4,
 * invoked at 20 s, caps the whole manoeuvre.
 */
using UnityEngine;

public class ActionBarrelRoll : MonoBehaviour {
    public SimAircraftControl   control;
    public SimAircraft          aircraft;
    public SimPlaneAutoPilot    auto;
    public ActionController     ac;

    public float minSpeed = 200;

    void OnEnable(){
        //abort action if plane is too slow to do a barrel roll
        if (aircraft.fwdAirspeed <minSpeed){
            // Deactivating here still runs OnDisable, which restores auto-throttle and reports
            // ActionCompleted.
            gameObject.SetActive(false);
            return;
        }

        auto.enable_AutoThrottle = false;
        control.inputThrottle = 0;
        InvokeRepeating ("Update_Stage1",.1f,.1f);
        Invoke ("Stage4",20);

    }

    void Update_Stage1 () {
        if (aircraft.pitchAngle >=50){
            
            auto.enableElevatorControl = false;
            // Integer Random.Range excludes the upper bound, so this is 1 or 2.
            ac.brainActionIndex = Random.Range(1,3);    //use roll left or roll right
            InvokeRepeating ("Update_Stage2",.1f,.1f);
            CancelInvoke("Update_Stage1");
        }

    }

    void Update_Stage2(){
        if (aircraft.bankAngle>=90f || aircraft.bankAngle<=-90f){
            InvokeRepeating ("Update_Stage3",.1f,.1f);
            CancelInvoke("Update_Stage2");
        }
    }

    void Update_Stage3(){
        if (aircraft.bankAngle <=20 && aircraft.bankAngle>=-20){
            auto.enableElevatorControl = true;
            ac.brainActionIndex = 3;    //revert to idle
            Invoke ("Stage4",1);
            CancelInvoke ("Update_Stage3");
        }
    }

    void Stage4(){
        gameObject.SetActive (false);

    }

    void OnDisable(){
        // Stops any pending stage poller and the Stage4 timer.
        CancelInvoke();
        auto.enable_AutoThrottle = true;
        SendMessageUpwards("ActionCompleted");
        Debug.Log ("AI Completed a Barrel Roll");

    }
}
