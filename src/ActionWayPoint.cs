/*
 * Flies a looping waypoint route through the autopilot: Update sets bank, altitude and speed
 * targets toward the steering waypoint and advances the route once the plane is close enough.
 * Setup waits 10 s in SlowStart, which also fetches the SeaLevel-tagged object that altitudes are
 * measured from. NextWP moves currentWP at once, but the steering waypoint follows 0 to 4 s later
 * through Late_NextWP.
 */
using UnityEngine;

public class ActionWayPoint : MonoBehaviour {
    public SimAircraftControl control;
    public SimPlaneAutoPilot    autopilot;
    public SimAircraft          aircraft;
    public Transform[]          waypoints;
    public Transform            prevWP;
    public Transform            currentWP;
    public int                  wpIndex;
    public float                currentWP_Dist;
    public float                waypointRadius;
    public float                targetSpeed;
    public float WP_speed_alt_ratio = 0.035f;
    public float                inAil;
    public float rollFactor = 0.02f;


    Transform tLooker;
    Transform tSeaLevel;
    Transform t;
    Vector3 prevPos;
    Transform temp_CurrentWaypoint;

    public float verticalSpeedLimit = 150;
    public float cruiseSpeed = 0;

    void Start (){
        Invoke ("SlowStart", 10);
    }

    void SlowStart(){
        t = transform;
        tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
        currentWP = waypoints[wpIndex];
        prevWP = currentWP;
        temp_CurrentWaypoint = currentWP;
    }

    public void SetActionWaypoint(Transform[] _waypoints){
        waypoints = _waypoints;
    }

    void OnEnable(){
        autopilot.enable_AutoThrottle = true;
        autopilot.enableElevatorControl = true;
        autopilot.enableAileronControl = true;
        autopilot.headingLCK = false;
    }

    void OnDisable(){
        autopilot.headingLCK = false;
        autopilot.setASL = aircraft.altitude;
        autopilot.enableElevatorControl = true;
        autopilot.enableAileronControl = true;
    }


    void Update () {
        if (currentWP){
            currentWP_Dist = Vector3.Distance(t.position, currentWP.position);
            // The capture radius grows with speed: an airspeed of 200 gives 2000.
            waypointRadius = autopilot.aircraftAirSpeed *10;
            if (currentWP_Dist <waypointRadius){
                NextWP();
            }


            // The speed target is the larger of 0.035 times the altitude target and twice stall
            // speed, plus a sine wobble; altitude 4000 gives 140, beating a stall of 60 doubled to
            // 120. It reads the altitude target written below on the previous frame.
            targetSpeed = Mathf.Max((WP_speed_alt_ratio*autopilot.setASL) , aircraft.stallSpeed*2) + Mathf.Sin(Time.time)*Random.Range(1f,50f);
            
            if (cruiseSpeed>0){
                autopilot.setAirSpeed = Mathf.Min(targetSpeed, cruiseSpeed);
            }else{
                    autopilot.setAirSpeed = targetSpeed;
            }

            if (temp_CurrentWaypoint!=null){
                Vector3 steering = t.InverseTransformPoint(temp_CurrentWaypoint.position)/currentWP_Dist;
                // Normalised by currentWP's distance; with the defaults a waypoint 100 m left at
                // 1000 m gives -0.1*0.02*10000 = -20, so setBankAngle becomes 20.
                inAil = steering.x * rollFactor*10000f;
                autopilot.setBankAngle = -inAil;

                autopilot.verticalSpeedLimit = verticalSpeedLimit;
                autopilot.setASL = temp_CurrentWaypoint.position.y - tSeaLevel.position.y;
            }
        }

    }


    public void NextWP(){
        wpIndex ++;
        if (wpIndex >= waypoints.Length){
            wpIndex = 0;
        }
        prevWP = currentWP;
        currentWP = waypoints[wpIndex];

        Invoke ("Late_NextWP", Random.Range(0,5));

    }

    void Late_NextWP(){
        temp_CurrentWaypoint = currentWP;
    }

}
