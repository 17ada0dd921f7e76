/*
 * Fires heat-seeking missiles at ActionTrackTarget's target, checking once per second. A shot
 * needs the target within [firingRangeMin, firingRange], a heading within
 * Global.maxHeatSeekLockAngle of the target's heading and a tracker firing angle of at most 10
 * degrees. Each shot pauses checks for fireRateInSecond seconds; after weaponPods.Length shots the
 * action stops and the tracker's range is restored.
 */
using UnityEngine;

public class ActionFireMissile : MonoBehaviour {
    public ActionTrackTarget    actionTrackTarget;
    public Transform            myTarget;
    public float targetDistance;
    public float targetRelativeAngle;
    public GameObject[]         weaponPods;
    public int activePodIndex = 0;
    public float firingRange =3000;
    public float firingRangeMin =1000;
    public bool act;
    public int weaponCount;
    public float fireRateInSecond = 30;
    private Transform t;

    private float orgFiringRange;
    private float firingAngleMin = 10f;

    void Start(){
        t = transform;
        InvokeRepeating("SlowUpdate",1,1);
        act = true;

        weaponCount = weaponPods.Length;
        orgFiringRange = actionTrackTarget.firingRange;

    }

    void SlowUpdate(){
        if (!act)
            return;

        myTarget = actionTrackTarget.myTarget;

        if (myTarget!=null){
            targetDistance = actionTrackTarget.targetDist;

            if (targetDistance >=firingRangeMin && targetDistance<=firingRange){
                // This also raises the tracker's gun range and its close-combat speed threshold,
                // which is half of firingRange.
                actionTrackTarget.firingRange = firingRange;
                targetRelativeAngle = Vector3.Angle(t.forward,myTarget.forward);
                if (targetRelativeAngle <=Global.maxHeatSeekLockAngle && actionTrackTarget.firingAngle <=firingAngleMin){
                                
                    FireMissile();
                    weaponCount --;
                    if (weaponCount<=0){
                        actionTrackTarget.firingRange = orgFiringRange;
                        // Cancelling the ReActivate that FireMissile just scheduled keeps act
                        // false for good.
                        CancelInvoke("ReActivate"); act = false;    //no more weapon, stop this action
                    }
                }
            }
        }
    }

    void FireMissile(){
        weaponPods[activePodIndex].BroadcastMessage("SetHeatSeekTarget", myTarget, SendMessageOptions.DontRequireReceiver);
        weaponPods[activePodIndex].BroadcastMessage("Fire");

        // Pods rotate: with three pods, shots use 0, 1, 2, 0.
        activePodIndex ++;
        if (activePodIndex >= weaponPods.Length){
            activePodIndex = 0;
        }

        act = false;    // stop further update
        Invoke ("ReActivate", fireRateInSecond);
    }

    void ReActivate(){
        act = true;
    }
}
