using UnityEngine;

/// <summary>
/// Shifts the camera mount forward and up to imitate the head moving as the view turns. The yaw
/// read from CameraMountZoomPan on the same object drives both offsets, and each offset is eased
/// toward its target.
/// </summary>
public class CameraMountBodyMove : MonoBehaviour {
	
	public float fwdLimit = 0.25f;
	
	public float upLimitTurning = 0.075f;
	
	public float fwdSense = 0.01f;
	
	public float smoothUp = 0.5f;
	
	float smoothFwd = 8;

    public SimLandingGear simLandingGear;

    public SimAircraftHookControl simHookControl;
	
	public float gearDownSeatHeightIncrease = 0.05f;

	public float defaultSeatHeight;
	
	Transform t;
	
	float upMove;
	
	float fwdMove;
	
	float turnAngle;
	
	public float upSenseTurning;
	
	CameraMountZoomPan camZoomPan;

    public bool ignoreSeatHeightIncrease;
	
	// Use this for initialization
	void Start () {
		t = transform;
		
		camZoomPan = gameObject.GetComponent<CameraMountZoomPan>();
	}
	
	// Update is called once per frame
	void Update () {
        
        // Gear or hook down raises the seat by gearDownSeatHeightIncrease, unless
        // ignoreSeatHeightIncrease is set.
        if (((simLandingGear != null && simLandingGear.gearDown) || (simHookControl != null && simHookControl.hookDown)) && !ignoreSeatHeightIncrease)
        {
            upMove = Mathf.Lerp(upMove, defaultSeatHeight + gearDownSeatHeightIncrease, Time.deltaTime * smoothUp);
        }
        else
        {
            // The lift is the absolute value of turnAngle times upSenseTurning, capped at
            // upLimitTurning; for example, a sensitivity of 0.001 at 90 degrees gives 0.09, which
            // is capped to 0.075.
            upMove = Mathf.Lerp(upMove, defaultSeatHeight + Mathf.Min(Mathf.Max(Mathf.Abs(turnAngle * upSenseTurning), 0), upLimitTurning), Time.deltaTime * smoothUp);
        }
		
		// Forward lean starts only past 45 degrees of yaw and is capped at plus or minus fwdLimit;
		// with fwdSense 0.01, a 60 degree turn targets 0.6, which is capped to 0.25.
		if(Mathf.Abs(turnAngle) >= 45){
			fwdMove = Mathf.Lerp(fwdMove, Mathf.Min(Mathf.Max(turnAngle * fwdSense, -fwdLimit), fwdLimit), Time.deltaTime * smoothFwd);
		} else {
			fwdMove = Mathf.Lerp(fwdMove, 0, Time.deltaTime * smoothFwd);
		}

        // turnAngle is read after it has been used, so the offsets follow the yaw one frame late.
        turnAngle = camZoomPan.y;

        // z is kept, so only x and y are driven.
        t.localPosition = new Vector3(fwdMove, upMove, t.localPosition.z);
	}
}
