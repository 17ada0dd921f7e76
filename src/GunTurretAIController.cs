/*
 * Aims an AI turret at one target picked from index-aligned target and distance lists that arrive
 * by message, and fires by message while the aim stays inside its limits. GunAngleCalc runs on a
 * timer and points a hidden child at the target, leading it by velocity when a Rigidbody is found,
 * then stores that child's local pitch and yaw. Each frame, Update eases the platforms toward
 * those angles and sets the fire flag that FireNow polls on its own timer.
 */
using UnityEngine;
using System.Collections;

public class GunTurretAIController : MonoBehaviour {

	public string FireMethodName="Trigger";

	public float rotateSpeed = 1;
	public float GunAimCalcDelay = 1.5f;
	
	public float minPitchAngle = -20;
	public float maxPitchAngle = 60;
	public float minYawAngle = -90;
	public float maxYawAngle = 90;
	
	public float fireDelayRate = 0.5f;
	public bool act = true;
	
	public Transform myTarget;
	public float myTargetDistance;
	
	public Transform platformYaw;
	public Transform platformPitch;
	
	public float gunYaw;
	public float orgGunYaw;
	
	public float gunPitch;
	public float orgGunPitch;
	
	public float aim_error_factor;
	
	ArrayList targetDists;
	ArrayList targets;
	
	Transform tLooker;
	
	Transform t;
	
	bool fire = false;
	
	void Start () {
	
		
		// The int overload of Random.Range gives a first shot after 0 to 4 whole seconds; with
		// fireDelayRate 0.5 the repeat period is 1 second.
		InvokeRepeating("FireNow",UnityEngine.Random.Range(0,5),fireDelayRate*2);
		InvokeRepeating("GunAngleCalc",GunAimCalcDelay,GunAimCalcDelay);
		
		
		t = transform;
		
		// A helper at the turret's origin: calling LookAt on it yields target angles in the
		// turret's local space without moving any visible part.
		tLooker = new GameObject().transform;
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
		tLooker.localEulerAngles = Vector3.zero;
		
		if(platformYaw)
		{
			orgGunYaw = platformYaw.localEulerAngles.y;
		}
		if(platformPitch)
		{
			orgGunPitch = platformPitch.localEulerAngles.x;
		}
	}
	
	void PlayerEjected()
	{
		VehicleDestroyed();
	}
	
	void SetAct (bool _act) {
		act = _act;
	}
	
	void VehicleDestroyed () {
		act = false;
		
		Destroy(gameObject.GetComponent<Collider>());
		Destroy(gameObject.GetComponent<GunTurretAIController>());
	}
	
	/// <summary>
	/// The distances must line up index for index with the list from SetTargetList. That list has
	/// to arrive first, because SelectTarget reads it.
	/// </summary>
	void SetTargetDist(ArrayList _targetDists){
		
		targetDists = _targetDists;
		SelectTarget();
	}
	
	void SetTargetList(ArrayList _targets){
		
		targets = _targets;
	}
	
	void ClearAllTargets(){
		if(targets!=null){
			// This empties the very list passed to SetTargetList, since only its reference was
			// kept.
			targets.Clear();
		}
		
		myTarget = null;
		
		
	}
	
	/// <summary>
	/// Keeps the current target and refreshes its distance, and picks a random one only when none
	/// is held. A held target missing from the list keeps its old distance.
	/// </summary>
	void SelectTarget(){
		
		if(targets.Count>0){
			
			if(myTarget==null){
				int tIndex = UnityEngine.Random.Range(0,targets.Count);
				myTarget = (Transform)targets[tIndex];
				myTargetDistance = (float)targetDists[tIndex];
				BroadcastMessage("SetTarget",myTarget,SendMessageOptions.DontRequireReceiver);
			}else{
				int curTargetID = targets.IndexOf(myTarget);
				if(curTargetID>=0){
					myTargetDistance = (float)targetDists[curTargetID];
				}
			}
		}else{
			myTarget = null;
			myTargetDistance = 0;
		}
	}
	
	void GunAngleCalc(){
		if(!act) return;
		
		if(myTarget==null) return;
		
		Vector3 targetPos;
		
		if(myTarget.GetComponent<Rigidbody>()!=null){
			targetPos= CalcLeadTime(myTarget.GetComponent<Rigidbody>());
		}else if(myTarget.parent!=null && myTarget.parent.GetComponent<Rigidbody>()!=null){
			targetPos= CalcLeadTime(myTarget.parent.GetComponent<Rigidbody>());
		}else{
			targetPos= myTarget.position;
		}
		
		tLooker.LookAt(targetPos);
		
		// Local euler angles come back in 0..360, so anything above 180 is folded down: 350
		// becomes -10, and the limit checks compare signed values.
		float pAngle = tLooker.localEulerAngles.x;
		if(pAngle>180){
			pAngle-=360;
		}
		
		targetPitchAngle = pAngle;
		
		float yAngle = tLooker.localEulerAngles.y;
		if(yAngle>180){
			yAngle-=360;
		}
		
		targetYawAngle = yAngle;
		
		if(targetPitchAngle < minPitchAngle || targetPitchAngle > maxPitchAngle || targetYawAngle < minYawAngle || targetYawAngle > maxYawAngle){
			myTarget = null;
		}
		
	}
	float timeToTarget;
	
	float targetPitchAngle;
	float targetYawAngle;
	
	void Update () {
		
		if(!act) return;
		
		
		
		if(myTarget!=null && targetPitchAngle >= minPitchAngle && targetPitchAngle <= maxPitchAngle && targetYawAngle>=minYawAngle&&targetYawAngle<=maxYawAngle){
			
			gunYaw = Mathf.LerpAngle(gunYaw,tLooker.localEulerAngles.y,Time.deltaTime * rotateSpeed);
			gunPitch = Mathf.LerpAngle(gunPitch,tLooker.localEulerAngles.x,Time.deltaTime * rotateSpeed);
			platformYaw.localEulerAngles   = new Vector3(platformYaw.localEulerAngles.x,gunYaw,platformYaw.localEulerAngles.z);
			platformPitch.localEulerAngles = new Vector3(gunPitch,platformPitch.localEulerAngles.y,platformPitch.localEulerAngles.z);
			fire = true;
		}else{
			if(fire){
				// A target that was being fired on and is now lost or out of limits is released,
				// so SelectTarget picks a fresh one.
				myTarget = null;
			}
			fire = false;
			if(platformYaw!=null)
			{	
				// Returns to rest only while yaw is more than 3 degrees off; pitch eases back in
				// the same steps.
				if(Mathf.Abs(platformYaw.localEulerAngles.y - orgGunYaw) > 3)
				{
					gunYaw = Mathf.LerpAngle(gunYaw,orgGunYaw,Time.deltaTime * rotateSpeed);
					gunPitch = Mathf.LerpAngle(gunPitch,orgGunPitch,Time.deltaTime * rotateSpeed);
					platformYaw.localEulerAngles   = new Vector3(platformYaw.localEulerAngles.x,gunYaw,platformYaw.localEulerAngles.z);
					platformPitch.localEulerAngles = new Vector3(gunPitch,platformPitch.localEulerAngles.y,platformPitch.localEulerAngles.z);
				}
			}
		}
		
	}
	
	void FireNow(){
		if(!act) return;
		
		if(fire){
			BroadcastMessage(FireMethodName,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	Vector3 CalcLeadTime(Rigidbody rig_target){
		
		
		Vector3 targetPos = rig_target.transform.position;
		Vector3 targetVelocity = rig_target.velocity;
		
		// Uses the distance from the last SetTargetDist. Example: 1000 away at bullet velocity 500
		// gives 2 s, so a target moving 10 units/s is aimed 20 units ahead, give or take 10 times
		// aim_error_factor.
		timeToTarget = myTargetDistance/Global.bulletVelocity;
		
		
		BroadcastMessage("SetTimer",timeToTarget,SendMessageOptions.DontRequireReceiver);
		
		return targetPos+targetVelocity*(timeToTarget+UnityEngine.Random.Range(-aim_error_factor,aim_error_factor));
	}

}
