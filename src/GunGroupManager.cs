/*
 * Splits the radar's targets among directional gun groups by bearing. Each call to RadarUpdate
 * takes the radar's parallel target and distance lists. The 360-degree group gets the whole lists.
 * Each target's yaw relative to this vehicle is measured with a child helper transform. The target
 * and its distance go into every sector list whose arc holds that yaw, and each present sector
 * group then receives its own pair of lists. When the radar list is empty, every present group is
 * told to clear its targets.
 */
using UnityEngine;
using System.Collections;

public class GunGroupManager : MonoBehaviour {
	
	public SimRadar simRadar;
	public GameObject gunGroup360;
	public GameObject gunGroup_Front;
	public GameObject gunGroup_Right;
	public GameObject gunGroup_Rear;
	public GameObject gunGroup_Left;
	
	/// <summary>
	/// Child of this transform with zero local rotation, created in Start, so its local yaw after
	/// LookAt is the target's bearing relative to the vehicle's heading.
	/// </summary>
	private Transform tLooker;
	private Transform t;
	
	
	
	// Use this for initialization
	void Start () {
		t = transform;
		tLooker = new GameObject().transform;
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
		tLooker.localEulerAngles = Vector3.zero;
		
	}
	
	void RadarUpdate () {
		
		// With no targets the sector lists would all be empty anyway; this branch sends
		// ClearAllTargets and returns before any lists are built.
		if (simRadar.targetList.Count == 0) {
			if (gunGroup_Front) {
				gunGroup_Front.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);				
			}
			if (gunGroup_Right) {
				gunGroup_Right.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);				
			}
			if (gunGroup_Rear) {
				gunGroup_Rear.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);				
			}
			if (gunGroup_Left) {
				gunGroup_Left.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);			
			}
			if (gunGroup360) {
				gunGroup360.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);				
			}
			return;
		}
		
		if (gunGroup360 && simRadar.targetList.Count > 0) {
			gunGroup360.BroadcastMessage("SetTargetList", simRadar.targetList, SendMessageOptions.DontRequireReceiver);
			gunGroup360.BroadcastMessage("SetTargetDist", simRadar.targetDist, SendMessageOptions.DontRequireReceiver);
		}
		
		// New lists are built on every call, so each group receives fresh objects. A target list
		// and its distance list share indices.
		ArrayList frontList = new ArrayList();
		ArrayList rightList = new ArrayList();
		ArrayList rearList = new ArrayList();
		ArrayList leftList = new ArrayList();
		
		ArrayList frontDistList = new ArrayList();
		ArrayList rightDistList = new ArrayList();
		ArrayList rearDistList = new ArrayList();
		ArrayList leftDistList = new ArrayList();
		
		for (int i=0; i<simRadar.targetList.Count; i++) {
			
			Transform t_target= (Transform)simRadar.targetList[i];
			// targetDist is read at the same index as targetList, so the radar must keep both
			// lists the same length.
			float dist = (float)simRadar.targetDist[i];
			
			tLooker.LookAt(t_target);
			
			// localEulerAngles.y lies in [0, 360). Values above 180 are shifted down, so the range
			// becomes (-180, 180]. For example, 270 becomes -90, meaning 90 degrees to the left.
			float ang = tLooker.localEulerAngles.y;
			
			if (ang > 180) {
				ang -= 360;
			}
			
			float angY = ang;
			
			// Sector arcs overlap and share their bounds, so one target can land in several lists.
			// A yaw of 30 goes to front and right. A yaw of exactly -90 goes to front, rear and
			// left.
			if (gunGroup_Front != null && angY >= -90 && angY <= 90) {
				frontList.Add(t_target);
				frontDistList.Add(dist);
			}
			
			if (gunGroup_Right != null && angY >= 0 && angY <= 180) {
				rightList.Add(t_target);
				rightDistList.Add(dist);
			}
			
			// The rear arc spans both ends of the range, so it is tested as two intervals: [-180,
			// -90] or [90, 180].
			if (gunGroup_Rear != null) {
				if ((angY >= -180 && angY <= -90) || (angY >= 90 && angY <= 180)) {
					rearList.Add(t_target);
					rearDistList.Add(dist);
				}
			}
			
			if (gunGroup_Left != null && angY >= -180 && angY <= 0) {
				leftList.Add(t_target);
				leftDistList.Add(dist);
			}
			
		}

		if (gunGroup_Front) {
			gunGroup_Front.BroadcastMessage("SetTargetList", frontList, SendMessageOptions.DontRequireReceiver);	
			gunGroup_Front.BroadcastMessage("SetTargetDist", frontDistList, SendMessageOptions.DontRequireReceiver);
		}
		
		if (gunGroup_Right) {
			gunGroup_Right.BroadcastMessage("SetTargetList", rightList, SendMessageOptions.DontRequireReceiver);
			gunGroup_Right.BroadcastMessage("SetTargetDist", rightDistList, SendMessageOptions.DontRequireReceiver);
		}
		
		if (gunGroup_Rear) {
			gunGroup_Rear.BroadcastMessage("SetTargetList", rearList, SendMessageOptions.DontRequireReceiver);
			gunGroup_Rear.BroadcastMessage("SetTargetDist", rearDistList, SendMessageOptions.DontRequireReceiver);
			
		}
		
		if (gunGroup_Left) {
			gunGroup_Left.BroadcastMessage("SetTargetList", leftList, SendMessageOptions.DontRequireReceiver);		
			gunGroup_Left.BroadcastMessage("SetTargetDist", leftDistList, SendMessageOptions.DontRequireReceiver);		
		}
			
	}
}
