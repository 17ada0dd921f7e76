/*
 * Places a trigger aim spot at the predicted lead point of the target locked on the range display.
 * Start picks the radar target layer by player side and builds the aim object. Update then moves
 * the aim spot each frame, or hides it when no locked target has a Rigidbody.
 */
using UnityEngine;

public class SimBulletLeadCalc : MonoBehaviour {

	public Rigidbody myRigid;
	public SimRadar radar;
	public SimRangeDisplay rangeDisplay;
	public Transform myTarget;
	public float targetDist;
	public float timeToTarget;
	
	Transform tAimPoint;
	GameObject goAimPoint;
	
	Transform t;
	
	void Start () {
		// Returning here leaves goAimPoint null, so Update does nothing for the life of the
		// object.
		if(GlobalNetwork.isNoOutsideView)
			return;
		if(Global.playerSide == 1){
			radar.targetLayer.value = (1<<15);
		}else{
			radar.targetLayer.value = (1<<13);
		}
		
		t = transform;
		
		tAimPoint = new GameObject().transform;
		tAimPoint.parent = transform;
		tAimPoint.localPosition = Vector3.zero;
		tAimPoint.gameObject.layer = 9;
		tAimPoint.gameObject.AddComponent<SphereCollider>();
		tAimPoint.GetComponent<Collider>().isTrigger = true;
		tAimPoint.tag = "AimSpot";
		
		goAimPoint = tAimPoint.gameObject;
	}
	
	void Update () {
		if(goAimPoint!=null){
			myTarget = rangeDisplay.tLockedTarget;
			if( myTarget!=null && myTarget.GetComponent<Rigidbody>()!=null ){
				goAimPoint.SetActive(true);
				targetDist = Vector3.Distance( t.position, myTarget.position );
				timeToTarget = targetDist/ Global.bulletVelocity;
				// The lead is relative velocity times flight time. A target 1640 units away at a
				// bullet velocity of 820 gives 2 s, so a relative velocity of 50 units/s shifts
				// the point 100 units.
				tAimPoint.position =  myTarget.position + ( myTarget.GetComponent<Rigidbody>().velocity - myRigid.velocity )*timeToTarget;
			}else{
				goAimPoint.SetActive(false);
			}
		}
	}
}
