/*
 * Positions a camera mount relative to the SmoothFollowCS target and keeps tCamera looking at it.
 * ExecuteMode first broadcasts ResetZoomPan. It then either enables following (mode 1) or parks
 * the mount ahead of the moving target (mode 2). Update aims the camera each frame and passes the
 * first SimAircraft found under the target to the zoom-pan component.
 */
using UnityEngine;

public class ViewModeController : MonoBehaviour {
	public CameraMountZoomPan camZoomPan;
	public SmoothFollowCS smoothFollow;
	public int mode = 1;
	
	public Transform tCamera;
	
	private SimAircraft acf;
	
	private Transform t;
	
	private Transform tLookTarget;
	
	// Use this for initialization
	void Start () {
		t = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing happens until ExecuteMode has set a look target.
		if (tLookTarget) {
			tCamera.LookAt (tLookTarget);
	
			// The aircraft lookup stops once one is found, so the zoom-pan component is assigned
			// only once.
			if(acf == null) {
				acf = tLookTarget.GetComponentInChildren<SimAircraft>();
				if(acf) { 
					camZoomPan.ref_simaircraft_for_tail_cam_only = acf;
				}
			}
		}
	}
	
	void ExecuteMode(int _mode) {
		BroadcastMessage ("ResetZoomPan");
		
		// Any mode other than 1 or 2 only resets zoom and pan.
		switch (_mode) {
		case 1:
			tLookTarget = smoothFollow.target;
			smoothFollow.isFollowing = true;
			break;
		case 2:
			smoothFollow.isFollowing = false;
			tLookTarget = smoothFollow.target;
			if( tLookTarget != null && tLookTarget.GetComponent<Rigidbody>() != null) {
				tCamera.GetComponent<AudioListener>().enabled = false;
				
				float tSpeed = tLookTarget.GetComponent<Rigidbody>().velocity.magnitude;
				Vector3 vDir = tLookTarget.GetComponent<Rigidbody>().velocity.normalized;
				// At 10 units/s or more, the mount sits five seconds of travel ahead; 100 units/s
				// puts it 500 units along the velocity. Slower targets use a fixed 30 units along
				// their forward axis.
				if(tSpeed >= 10f) {
					float dist = tSpeed * 5f;
					t.localPosition = tLookTarget.position + vDir*dist;
				} else {
					t.localPosition = tLookTarget.position + tLookTarget.forward*30f;
				}
				tCamera.GetComponent<AudioListener>().enabled = true;
			}
			break;
		}
	}
}
