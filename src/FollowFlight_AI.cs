/*
 * Keeps this plane on a moving formation slot by feeding the autopilot each frame: an altitude
 * from the slot's height above the SeaLevel object, at least minAlt; a heading blended between the
 * slot's yaw and the plane's yaw plus the Utils.ContAngle angle toward the slot; and a speed from
 * the leader rigidbody plus a distance term. OnEnable switches on every autopilot channel and sets
 * its gains.
 */
using UnityEngine;

public class FollowFlight_AI : MonoBehaviour {
    public SimPlaneAutoPilot    autoPilot;

    public Transform            tAirplane;
    public Transform            tTarget;
    public Rigidbody            targetRigid;

    public float                targetDist;
    public float                targetBearingRate;


    Transform tSeaLevel;
    public float                targetAlt;
    public float                deltaAlt;
    public float                targetSpd;

    public float maxSpeed = 600;
    public float minSpeed = 50;
    public float minAlt = 10;
    public float maxBankAngle = 45;

    public float rollGainFactor = 0.1f;
    public float headingGainFactor = 10;

    // Use this for initialization
    void Start () {
        tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;

    }

    void OnEnable (){
        autoPilot.headingLCK = true;
        autoPilot.enableAileronControl = true;
        autoPilot.enableElevatorControl = true;
        autoPilot.enable_AutoThrottle = true;
        autoPilot.enableRuddControl = true;
        autoPilot.activate_auto_pilot = true;
        autoPilot.limitStickControl = 1;
        autoPilot.gainRoll = rollGainFactor;
        autoPilot.gainHeading = headingGainFactor;
        autoPilot.maxBankAngle = maxBankAngle;
    }
    // Update is called once per frame
    void Update () {
        if (tTarget !=null){
            targetAlt = tTarget.position.y - tSeaLevel.position.y;
            deltaAlt = targetAlt - autoPilot.aircraftASL;
            // targetRigid must be set whenever tTarget is, since it is read without a null check.
            targetSpd = targetRigid.velocity.magnitude;
            targetDist = Vector3.Distance(tTarget.position,tAirplane.position);
            

            Vector3 aircraftFwd_Heading = new Vector3(tTarget.position.x - tAirplane.position.x,0,tTarget.position.z - tAirplane.position.z);
            float targetHeading = Utils.ContAngle(tAirplane.forward, aircraftFwd_Heading, Vector3.up);


            // The blend weight grows with distance: 250 m gives 0.25, so yaw is a quarter of the
            // way from the slot's yaw toward the slot; from 1000 m on it points straight at it.
            float weightFactor_far = Mathf.Min(targetDist/1000f, 1f);

            autoPilot.setASL = Mathf.Max(targetAlt, minAlt);
            autoPilot.setHeadingVector = new Vector3(tTarget.eulerAngles.x, Mathf.LerpAngle(tTarget.eulerAngles.y, tAirplane.eulerAngles.y + targetHeading, weightFactor_far), tTarget.eulerAngles.z);

            if (Mathf.Abs(targetHeading)<90){

                // Example: leader at 200 and 400 m away gives 200 + 20 = 220, then clamped to
                // [minSpeed, maxSpeed]; an angle of 90 or more drops to minSpeed instead.
                autoPilot.setAirSpeed = Mathf.Clamp (targetSpd + targetDist*0.05f, minSpeed, maxSpeed);
            }else{
                autoPilot.setAirSpeed = minSpeed;
            }

        }
    }
}
