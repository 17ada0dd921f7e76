/*
 * Dogfights a radar target: each frame Update drives the aileron and elevator inputs toward a lead
 * point and triggers the weapon group when lined up. RadarUpdate proposes a candidate and either
 * engages it or asks teammates with checkEngage, whose answer arrives at TeamEngaging;
 * ClearToEngage commits it and publishes it on aiTeamWork. ActionFireMissile reads myTarget,
 * targetDist and firingAngle and may change firingRange.
 */
using UnityEngine;

public class ActionTrackTarget : MonoBehaviour {
    public SimAircraft          aircraft;
    public SimAircraftControl   control;
    public SimPlaneAutoPilot    auto;
    public AIPlane              aiPlane;
    public SimRadar             simRadar;
    public SimRadar             friendlyRadar;
    public AITeamWork           aiTeamWork;


    public Transform            myTarget;
    Transform                   t;
    Transform                   tAimPoint;
    Transform                   tLooker;
    public Vector3              steering;

    public float targetDist;
    public bool testFire;
    public float inAileron;
    public float inElevator;

    public GameObject weaponGroup;  //plane weapon sent message to this to Fire

    public float rollFactor =.5f;
    public float pitFactor = 1f;

    public float manuverFactor = 1f;
    public float skillFactor = 1f;

    void Start () {
        t = transform;
        // tAimPoint marks the lead point; tLooker turns toward it so its forward vector yields
        // firingAngle.
        tAimPoint = new GameObject().transform;
        tAimPoint.name = "tAimPoint";
        tAimPoint.parent = t;
        tAimPoint.localPosition = Vector3.zero;

        tLooker = new GameObject().transform;
        tLooker.parent = t;
        tLooker.name = "tLooker";
        tLooker.localPosition = Vector3.zero;


        // Zero means unset: a random skill from 0.05 to 1 then scales steering, the elevator clamp
        // and how fast the maneuver factor adapts.
        if (skillFactor==0){
            skillFactor = Random.Range(0.05f,1f);
        }

    }

    void OnDestroy (){
        if (tAimPoint != null){
            Destroy (tAimPoint.gameObject);
        }
    }

    public float firingAngle;
    public float firingMinAgle = 5;
    public float firingRange = 1000;

    void OnEnable(){
        auto.enable_AutoThrottle = true;
        auto.headingLCK = false;
        auto.enableAileronControl = false;
        auto.enableElevatorControl = false;
        auto.maxBankAngle = 360;
        weaponGroup.BroadcastMessage ("JettisonNow", SendMessageOptions.DontRequireReceiver);    //AI always jettison


    }

    void OnDisable(){
        auto.enableElevatorControl = true;
        auto.enableAileronControl = true;
        auto.enable_AutoThrottle = true;
        SendMessageUpwards("OnActionTrackCompleted", SendMessageOptions.DontRequireReceiver);
    }

    void RadarUpdate(){
        if (simRadar.targetList.Count==0){
            gameObject.SetActive(false);
            return;
        }

        if (myTarget==null){
            // With no target a random contact is the candidate; otherwise the closest one is, only
            // if it differs from the current target.
            temp_myTarget = (Transform)simRadar.targetList[Random.Range(0,simRadar.targetList.Count)];
        }else{
            if (simRadar.closestTarget !=null){
                if (myTarget.GetInstanceID() != simRadar.closestTarget.GetInstanceID()){
                    temp_myTarget = simRadar.closestTarget;
                }
            }
        }

        SendMessageUpwards("sendMessage", "checkEngage");

        if (simRadar.targetList.Count==1 || aiTeamWork.teamMateCount ==0){
            //the target, lock it

            ClearToEngage();
        }
    }

    void TeamEngaging(GameObject teamTarget){
        if (teamTarget!=null){
            if (temp_myTarget!=null){
                // A teammate already on this candidate leaves myTarget unchanged; any other
                // answer, null included, engages it.
                if (temp_myTarget.gameObject.GetInstanceID()==teamTarget.GetInstanceID()){
                    //do nothing, keep following the tracked target
                    return;
                }
            }
        }
            ClearToEngage();

    }



    void ClearToEngage (){
        myTarget = temp_myTarget;
        if (myTarget !=null){
            aiTeamWork.targetEngaging = myTarget.gameObject;
        }
    }


    Transform temp_myTarget;
    Rigidbody   tarRigid;
    bool isExplode;
	// Update is called once per frame
	void Update () {
        if (myTarget!=null && !isExplode){

            // A target renamed with Downed ends tracking and frees the team's engaged target.
            if (myTarget.name.Contains("Downed")){
                myTarget = null;
                aiTeamWork.targetEngaging = null;
                gameObject.SetActive(false);
                return;
            }

            targetDist = Vector3.Distance(t.position,myTarget.position);
            

            if (myTarget.name=="AimSpot"){
                tarRigid = myTarget.parent.GetComponent<Rigidbody>();
            }else{
                tarRigid = myTarget.GetComponent<Rigidbody>();
            }

            //lead the target
            if (tarRigid !=null){
                float timeToHit = 0;
                timeToHit = targetDist/Global.bulletVelocity;
                // Lead point: target position plus relative velocity times bullet flight time; 800
                // m at a bullet speed of 800 gives 1 s, so a 50 m/s velocity difference shifts the
                // aim 50 m.
                tAimPoint.position = myTarget.position + (tarRigid.velocity - aircraft.myRigid.velocity)*timeToHit;

                // Within half of firingRange, aim to match the target's speed but not below stall;
                // farther out, use top speed, where 0.277778 turns km/h into m/s; both get up to
                // 50 either way of noise.
                if (targetDist<=(firingRange/2)){
                    //when in close combat, sometimes AI go full throttle, sometimes match its target speed
                    auto.setAirSpeed = Mathf.Max(tarRigid.velocity.magnitude,aircraft.stallSpeed)+Random.Range(-50f,50f);
                }else{
                    //fulll throttle always
                    auto.setAirSpeed = aircraft.topSpeed_kmh*0.277778f+Random.Range(-50f,50f);   //full throttle
                }
            }else{
                tAimPoint.position = myTarget.position;
                auto.setAirSpeed = aircraft.topSpeed_kmh*0.277778f;
            }

            tLooker.LookAt(tAimPoint);

            steering = t.InverseTransformPoint(tAimPoint.position);

            //dynamic maneuver, more maneuver when far way/ less when closer
            float targetManuver = Mathf.Min(Mathf.Max(firingRange*2f/targetDist,1f),1.5f);
            // targetManuver is firingRange*2/targetDist clamped to [1, 1.5]: with range 1000, 4000
            // m gives 1, 1500 m gives 1.33, 1000 m gives 1.5; the factor eases toward it at
            // deltaTime*skillFactor.
            manuverFactor = Mathf.Lerp (manuverFactor, targetManuver, Time.deltaTime* skillFactor);

            // An aim point 100 m right at 1000 m, with both factors 1 and rollFactor 0.5, gives
            // 0.05; only the elevator value is clamped.
            inAileron = steering.x*manuverFactor*skillFactor*rollFactor/targetDist;
            control.inputAil = inAileron;


            inElevator = -(steering.y*manuverFactor*skillFactor*pitFactor)/targetDist;
            control.inputEle = Mathf.Max (Mathf.Min(inElevator,1.5f*skillFactor), -1.5f*skillFactor);

            //make sure no friendly is shooting
            if (friendlyRadar.targetListCount>0){
                //the a friend is right infront of you, hold your shoot
                return;
            }

            firingAngle =  Vector3.Angle(tLooker.forward, t.forward);

            // Fires when the aim point lies within firingMinAgle degrees of the nose and the
            // target within firingRange; testFire forces one shot and clears itself.
            if ((firingAngle <=firingMinAgle && targetDist <= firingRange) || testFire){
                testFire = false;

                weaponGroup.BroadcastMessage ("Trigger", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void Explode(){
        isExplode = true;
        gameObject.SetActive(false);
        myTarget = null;

    }
}
