/*
 * Moves a detached target marker to each target the ground radar fixes, then drives cockpit bars.
 * The steering bar follows the bearing to the marker, and two range bars follow the AI
 * bombardier's distances.
 */
using UnityEngine;

public class SimBombardierComputer : MonoBehaviour {

	public GNDRadarDisplay gndRadar;
	public AI_Bombardier ai_bombardier;
	
	public Transform tTargetMarker;
	
	public Transform tLooker;
	
	public Transform tSteeringBar;
	public Transform tRangeBar;
	public Transform tRangeBar2;
	float bearing;
	
	public float steeringBarLimit = 0.0065f;
	float steeringBarSenseFactor = 0.001f;

	void Start () {
		tTargetMarker.parent = null;
		ai_bombardier.myTarget = tTargetMarker;
	}
	
	void Update () {
		if(gndRadar.fixTarget!=null){
			tTargetMarker.position = gndRadar.fixTarget.position;
			gndRadar.fixTarget = null;
		}
		tLooker.LookAt( tTargetMarker );
		bearing = tLooker.localEulerAngles.y;
		// Maps 0..360 onto -180..180 so left and right bearings get opposite signs. At 0.001 per
		// degree, the bar reaches its 0.0065 limit at 6.5 degrees.
		if(bearing>180){ bearing -= 360; }
		tSteeringBar.localPosition = new Vector3( Mathf.Max(Mathf.Min( bearing*steeringBarSenseFactor, steeringBarLimit ), -steeringBarLimit), 0, 0);
		tRangeBar.localEulerAngles = new Vector3(0, 0, Mathf.Min( ai_bombardier.distToDrop, 10000 ) * 0.01f );
		tRangeBar2.localEulerAngles = new Vector3(0, 0, Mathf.Min( ai_bombardier.targetDist2D, 10000 ) * 0.01f );
	}
}
