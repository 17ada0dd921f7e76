using UnityEngine;

/// <summary>
/// While the helicopter autopilot is active, turns this mount by adding elevator and aileron input
/// to pitch and yaw offsets on top of the starting rotation. The offsets are clamped to plus or
/// minus maxX and maxY, and they are zeroed when ResetZoomPan runs or a StopAutoPilot message
/// arrives.
/// </summary>
public class CameraMountAccelPan : MonoBehaviour {
	
	public SimHeliAutoPilot heliAutoPilot;

    public AccelerometerCal accelCalibration;

    public float OffsetX;

    public float OffsetY;
	
	Transform t;
	
	public float inputX;
	public float inputY;

	public float rotationXSense = 1.0f;
	public float rotationYSense = 1.0f;
	
	public float x;
	public float y;
    float prevMouseX;
    float prevMouseY;
	
	Vector3 v3Org = Vector3.zero;

    public float maxX = 90, maxY = 180;

	// Use this for initialization
	void Start () {
		
		t = transform;
		
		v3Org = t.localEulerAngles;
		
	}
	
	// Update is called once per frame
	void Update () {

        if (!heliAutoPilot.activate)
        {
            return;
        }
		
		x += InputModuleController.elevatorControl * rotationXSense;

        y += InputModuleController.aileronControl * rotationYSense;



        // The clamp runs after each add, so holding full input stops at the limit; for example,
        // pitch stays at 90 with the default maxX.
        x = Mathf.Min(Mathf.Max(x, -maxX), maxX);
        y = Mathf.Min(Mathf.Max(y, -maxY), maxY);

        t.localEulerAngles = v3Org + new Vector3(x, y, 0);

    }

    public void ResetZoomPan()
    {
        // t is set in Start, so a reset that arrives before Start does nothing.
        if (t)
        {
            t.localEulerAngles = v3Org;

            x = 0;
            y = 0;

        }
    }

    void StopAutoPilot()
    {
        ResetZoomPan();
    }


}
