/*
 * Turns a SAM pod's yaw and pitch transforms toward the target chosen by an AIGunner. Each frame a
 * hidden child transform looks at the target, or at a lead point when calcLeadTime is set. Its
 * local angles are clamped, then eased into tYaw and tPitch, and the mirror transforms copy them.
 */
using UnityEngine;

public class SimSAMpod_controller : MonoBehaviour {
	public Rigidbody myRigid;
	public AIGunner aiGunner;
	public Transform myTarget;
	public Transform tYaw;
	public Transform tPitch;
	public Transform[] tYaws;
	public Transform[] tPitchs;
	public bool calcLeadTime;
	
	/// <summary>
	/// tLooker finds the wanted angles and tAimPoint holds the lead position. Both are children at
	/// this transform's origin.
	/// </summary>
	private Transform tLooker;
    private Transform tAimPoint;
	private Transform t;
	private Vector3 yawTarget;
	private Vector3 pitTarget;
	public float maxPitch = 350;
	public float minPitch = 290;
	public float maxYaw = 180;
	public float minYaw = -180;
	public float turnSpeed = 0.5f;
	
	void Start () {
		t = transform;
		
		tLooker = new GameObject().transform;
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
		tLooker.name = "SAM_tLooker";
		
		tAimPoint = new GameObject().transform;
        tAimPoint.name = "tAimPoint"; 
        tAimPoint.parent = t;
		tAimPoint.localPosition = Vector3.zero;
	}
	
	void Update ()
	{
		if (aiGunner == null)
		{
			myTarget = null;
			return;
		}
		else
			myTarget = aiGunner.myTarget;
		
		if (myTarget) {
			if (calcLeadTime && myTarget.GetComponent<Rigidbody>() != null)
			{
				float dis = Vector3.Distance (t.position,myTarget.position);
				// Lead is flight time multiplied by relative velocity. For example, 1000 units at
				// a bullet velocity of 500 gives 2 s, and a closing difference of 100 per second
				// moves the aim point 200 units.
				float time = dis / Global.bulletVelocity;
				// Without myRigid the aim point is not moved and stays at its last position.
				if (myRigid) {
					tAimPoint.position = myTarget.position + (myTarget.GetComponent<Rigidbody>().velocity - myRigid.velocity) * time;
				}
				tLooker.LookAt (tAimPoint);
			}
			else
			{
				tLooker.LookAt (myTarget);
			}
			
			float xAngle = tLooker.localEulerAngles.x;
			if (xAngle > 180) xAngle = xAngle - 360;
			// Raw Euler x in the range 0 to 360 is clamped to 290..350, which points the pod
			// between 10 and 70 degrees above its local horizon.
			xAngle = Mathf.Max (Mathf.Min(tLooker.localEulerAngles.x,maxPitch),minPitch);
			float yAngle = tLooker.localEulerAngles.y;
			// Yaw is mapped into −180..180 before clamping. For example, 270 becomes −90.
			if (yAngle > 180) yAngle = yAngle - 360;
			yAngle = Mathf.Max (Mathf.Min(yAngle,maxYaw),minYaw);
			
			// A missing tYaw also skips the pitch update below.
			if (tYaw == null) return;
			// Each frame moves a Time.deltaTime × turnSpeed share of the remaining angle, so the
			// turn slows as it nears the goal.
			tYaw.localEulerAngles = new Vector3 (tYaw.localEulerAngles.x ,Mathf.LerpAngle(tYaw.localEulerAngles.y, yAngle, Time.deltaTime * turnSpeed), tYaw.localEulerAngles.z);
			foreach (Transform yaw in tYaws)
			{
				if (yaw) yaw.localEulerAngles = tYaw.localEulerAngles;
			}
			
			if (tPitch == null) return;
			tPitch.localEulerAngles = new Vector3 (Mathf.LerpAngle(tPitch.localEulerAngles.x, xAngle, Time.deltaTime * turnSpeed),tPitch.localEulerAngles.y, tPitch.localEulerAngles.z);
			foreach (Transform pitch in tPitchs)
			{
				if (pitch) pitch.localEulerAngles = tPitch.localEulerAngles;
			}
		}
	}
}
