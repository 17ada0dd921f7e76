using UnityEngine;

/// <summary>
/// Turns a camera mount from touch drags and the Look Pitch and Look Yaw axes, and feeds pinch zoom
/// into CameraZoomController.currentFOV. Each frame Update sets the sensitivities and the pitch
/// limits from how close the ground is, then Update2 adds input to x (pitch) and y (yaw) and
/// applies them on top of the starting rotation. Touch deltas come from the scene's
/// CameraZoomPanTouchController, which this object also points at the object a double tap should
/// reset.
/// </summary>
public class CameraMountZoomPan : MonoBehaviour {

    public LayerMask terrainWaterlayer;

    public SimAircraft ref_simaircraft_for_tail_cam_only;

    public Transform ref_for_spect_mode;

    public bool SendHeadAngleDataUpward;

    public static float telescopeHeadTurnSense = 1.0f;

    float zoomHeadTurnSenseFactor = 1f;
	
	public bool enableZoom = true;
	
	public float rotationXSense = 5f;
	public float rotationYSense = -5f;

    public float extraZoomSense;
	
	public bool reverseX;
	
	public bool reverseY;
	
	public float maxScale = 10;
	public float minScale = 0.35f;

    public float defaultScale = 0.5f;

    public float OffsetX;

    public float OffsetY;

    public float x;
	public float y;
	
	Transform t;
	
	public Vector3 v3Org = Vector3.zero;

    float maxX = 145f, maxY = 3600;

    public bool groundMode;
	
    public bool ignoreResetZoomPan;
   
    CameraZoomPanTouchController camZoomPanTouch;

    public bool ignoreZoomHeadTurnSense;

    float fov;

    RaycastHit hit;

    float gndDist = -100;
	
	// Use this for initialization
	void Start () {

        // Start sets this shared static back to 1, so any value set before a mount starts is
        // overwritten.
        telescopeHeadTurnSense = 1.0f;

        x = OffsetX;
        y = OffsetY;

        camZoomPanTouch = FindObjectOfType<CameraZoomPanTouchController>();

        // For a tail camera, a double tap resets the aircraft's rigidbody object; in static gun or
        // vehicle mode it resets the Player instead.
        if(ref_simaircraft_for_tail_cam_only){
			camZoomPanTouch.cameraMountController = ref_simaircraft_for_tail_cam_only.myRigid.gameObject;
		}
		
		if(BasicTouchControlManager.currentControlMode == BasicTouchControlManager.ControlMode.STATIC_GUN  || BasicTouchControlManager.currentControlMode == BasicTouchControlManager.ControlMode.VEHICLE){
			
			GameObject tmpGo = GameObject.FindGameObjectWithTag("Player");
			
			if(tmpGo){
				camZoomPanTouch.cameraMountController = tmpGo;
			}
		}
        t = transform;
		
		v3Org = t.localEulerAngles;
		
		t.localScale = new Vector3(1, 1, 1);

        GlobalInput._LoadSettings();
	}

    /// <summary>
    /// Sends the current pitch and yaw up the hierarchy as UpdatePilotHeadRotation; no receiver is
    /// required.
    /// </summary>
    void SlowUpdate()
    {

        SendMessageUpwards("UpdatePilotHeadRotation", new Vector2(x, y), SendMessageOptions.DontRequireReceiver);

    }
	
	void Update() {

        // Sensitivity follows zoom: zoomHeadTurnSenseFactor is the FOV divided by 70, so at 35
        // degrees the view turns at half speed.
        rotationXSense = GlobalInput.inputHeadYawSense * telescopeHeadTurnSense * zoomHeadTurnSenseFactor;
        rotationYSense = GlobalInput.inputHeadPitchSense * telescopeHeadTurnSense * zoomHeadTurnSenseFactor;

        if (ref_simaircraft_for_tail_cam_only) {
            gndDist = ref_simaircraft_for_tail_cam_only.altitudeAGL;
        } else if (groundMode){
            // groundMode limits pitch to -10 to 90 unless the near-ground limits below replace it.
            maxX_neg = -10;
            maxX_pos = 90;
        }

        if (ref_for_spect_mode)
        {
            Vector3 pos = new Vector3(ref_for_spect_mode.position.x, ref_for_spect_mode.position.y + 1, ref_for_spect_mode.position.z);

            // Casts 20 units down, then up, from one unit above the watched object using layer
            // mask 272; if neither ray hits, the distance counts as 20, which keeps the normal
            // limits.
            if (Physics.Raycast(pos, -Vector3.up, out hit, 20, 272))
            {
                gndDist = hit.distance;
            }
            else if (Physics.Raycast(pos, Vector3.up, out hit, 20, 272))
            {
                gndDist = hit.distance;
            }
            else
            {
                gndDist = 20;
            }
        }

        // -100 means no ground distance was measured; within 20 units of the ground, the pitch
        // range is narrowed.
        if (gndDist != -100 && gndDist < 20)
        {
            if (ref_for_spect_mode)
            {
                maxX_neg = 12;
                maxX_pos = 162;
            }
            else
            {
                maxX_neg = -5;
                maxX_pos = 90;
            }
        }
        else if (!groundMode)
        {
            // Otherwise pitch is limited to plus or minus 145 degrees.
            maxX_neg = -maxX;
            maxX_pos = maxX;
        }
		
		Update2();
		
	}

    /// <summary>
    /// Set by Update on every frame before Update2 uses them.
    /// </summary>
    float maxX_neg, maxX_pos;
	
	
	void Update2(){
		
		float invX = -rotationXSense;
		
		float invY = rotationYSense;

        float VirtualAxisPitchValue = Input.GetAxis("Look Pitch");
        float VirtualAxisYawValue = Input.GetAxis("Look Yaw");
		
		x += (-camZoomPanTouch.AdjDelta.y + VirtualAxisPitchValue) * invY;
			
		y += (-camZoomPanTouch.AdjDelta.x + VirtualAxisYawValue) * invX;

	    x = Mathf.Min(Mathf.Max(x, maxX_neg), maxX_pos);

        // maxY of 3600 lets yaw run ten full turns before it is clamped.
        y = Mathf.Min(Mathf.Max(y, -maxY), maxY);

		t.localEulerAngles = new Vector3(v3Org.x + x, v3Org.y + y, 0);
		
		// zoomMagnitude is subtracted every frame, so a held pinch keeps changing the FOV;
		// CameraZoomController clamps the result.
		CameraZoomController.currentFOV -= camZoomPanTouch.zoomMagnitude;

        if (!ignoreZoomHeadTurnSense)
        {
            zoomHeadTurnSenseFactor = CameraZoomController.currentFOV / 70f;
        }
		
	}

    public void ResetZoomPan()
    {
        // When ignoreResetZoomPan is set, resets sent by message are skipped.
        if (ignoreResetZoomPan)
        {
            return;
        }

        if (t)
        {
            t.localEulerAngles = v3Org;
            // A reset restores OffsetX and OffsetY rather than zero, the same values Start uses.
            x = OffsetX;
            y = OffsetY;

        }
    }
	
	
	public void SetXYRotation(Vector2 xyRotation){
	
		this.x = xyRotation.x;
		this.y = xyRotation.y;
	}
}
