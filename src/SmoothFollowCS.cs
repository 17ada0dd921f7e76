// run in FixedUpdate, so use it carefully

using UnityEngine;

public class SmoothFollowCS : MonoBehaviour {

	public Transform target;	
	
	public string targetTag = "PlayerAircraft";
	
	public float distance = 10.0f;
	
	public float height = 5.0f;
	
	public float heightDamping = 2.0f;
	
	public float rotationDamping = 3.0f;
	
	public bool enableLookAtTarget = true;
	
	public bool isFollowing = true;
	
	public bool hardMountMode = false;

	Transform t;
	
	/// <summary>
	/// prePos holds the target position from the previous follow step; offset holds the last
	/// accepted movement per step.
	/// </summary>
	private Vector3 prePos;
	private Vector3 offset;

	// Use this for initialization
	void Start () {
		t = transform;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		// Following runs in the physics step unless hardMountMode is set, which moves it to
		// Update.
		if (hardMountMode == false) {
			followTarget ();
		}
	}
	
	void Update () {
		
		if (hardMountMode == true) {
			followTarget ();
		}

	}
	
	void followTarget()
	{
		
		// With no target, this call only searches by tag and does not move the camera.
		if (target==null) {
		
			if ((targetTag != null) && (targetTag != string.Empty))
			{
				GameObject go = GameObject.FindWithTag (targetTag);
				if (go) {
					target = go.transform;

				}
					
			}			
			
		} else {
			
			// While following is paused prePos is not updated, so the first step after resuming
			// measures the target's movement over the whole pause.
			if (!isFollowing) {
				return;
			}

			// Example: if the target moved from (0,0,0) to (0,0,5), offset becomes (0,0,5) and the
			// camera sits at (0,0,10), one step ahead of the target. A jump of 200 or more keeps
			// the previous offset. The first step compares against a zero prePos.
			Vector3 changeVec = target.position-prePos;
			
			if (changeVec.magnitude<200.0f) {
				offset = changeVec;
			}
			
			t.position = target.position + offset;
			
			prePos = target.position;
		}
	}
	
	//**********************
	// Remote Control
	//**********************	
	
	void SetFollowHeight(float h)
	{
		height = h;
	}
	
	void SetFollowDistance(float d)
	{
		distance = d;
	}
}
