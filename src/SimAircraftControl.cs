/*
 * Each physics step copies stick, rudder and throttle values from the touch controller's static
 * fields, unless input is disabled, and turns them into commands on the control-surface airfoils.
 * v1_control, the path FixedUpdate takes, sets each surface's alpha_control from an
 * airspeed-scaled input offset plus feedback on the body's roll or pitch rate. v2_control instead
 * writes controlTab, which SimAirfoil subtracts directly from the lift coefficient. Ejection or
 * explosion stops input polling.
 */
using UnityEngine;

public class SimAircraftControl : MonoBehaviour {
	public LayerMask tesLayerMask;	// for frag test only

	public SimAircraft aircraft;
	public float bankGain;
	public float bankOffset;
    public float pitchGain;
	public float pitchOffset;
	
	public SimAirfoil ailLeft, ailRight;
	public SimAirfoil eleLeft, eleRight;
	public SimAirfoil rudder, rudder2;
	public SimAirfoil[] flaps;

	public float AilInputGain = -200f;
	public float EleInputGain = -2000f;
	public float RuddInputGain = -10f;
	private float controlSpeedSens = 1f;

	//keyboard control
	public float inputAil;
	public float inputEle;
	public float inputRud;
	public float inputThrottle;

	public bool enablePilotInput = true;
	public bool enableThrottleInput = true;

	public float v_angle_Forward, v_angle_Right;
	public float eleTrimFactor = 1f;
    public bool isV2;
    public bool isFullMovingTail;

    #region Main Code
	void Awake()
	{
		// Needs a BasicTouchControlManager in the scene; without one this line throws.
		FindObjectOfType<BasicTouchControlManager>().SetControlMode(BasicTouchControlManager.ControlMode.AIRCRAFT);
	}

	// Use this for initialization
	void Start () 
	{
		// Runs once, so the rudder gain used in flight is half the inspector value: -10 becomes
		// -5.
		RuddInputGain = RuddInputGain * 0.5f;
	}
	
	void FixedUpdate () 
	{
		if(enablePilotInput)
		{
			inputAil = AdvancedTouchControlController.aileronControl;
			inputEle = AdvancedTouchControlController.elevatorControl;
			inputRud = AdvancedTouchControlController.rudderControl;
		}
		if(enableThrottleInput)
		{
			inputThrottle = AdvancedTouchControlController.throttleControl;
		}
        v1_control();
    }

    private void v2_control()
    {
        // control input / air speed
        float calc = aircraft.vFuseAirSpeed.magnitude;

        //aileron
        float inputRollControl = inputAil * AilInputGain / ((calc + 1) * 0.01f);
        if (ailLeft)
        {
            ailLeft.controlTab = inputRollControl;
        }
        if (ailRight)
        {
            ailRight.controlTab = -inputRollControl;
        }

        //elevator
        if (isFullMovingTail)
        {
            if (eleLeft) { eleLeft.alpha_control = inputEle * EleInputGain / ((calc + 1) * 0.01f); }
            if (eleRight) { eleRight.alpha_control = inputEle * EleInputGain / ((calc + 1) * 0.01f); }
        }
        else
        {
            if (eleLeft) { eleLeft.controlTab = inputEle * EleInputGain / ((calc + 1) * 0.008f); }
            if (eleRight) { eleRight.controlTab = inputEle * EleInputGain / ((calc + 1) * 0.008f); }
        }

        //rudder
        if (rudder)
        {
            rudder.controlTab = inputRud * RuddInputGain / ((calc + 1) * 0.003f);
        }
    }

    private void v1_control()
    {
        // input/velocity
        float calc_vFuseAirSpeed = aircraft.vFuseAirSpeed.magnitude;
        // Input 1 with gain -200 at 99 m/s gives -50 / 100 = -0.5; the +1 keeps the divisor above
        // zero at rest, as long as controlSpeedSens is not zero.
        bankOffset = inputAil * (AilInputGain * 0.25f) / ((calc_vFuseAirSpeed + 1) * controlSpeedSens);
        pitchOffset = inputEle * (EleInputGain * 0.4f) / ((calc_vFuseAirSpeed + 1) * controlSpeedSens);
        
        Vector3 vectFuseAngularLocal = transform.InverseTransformDirection(aircraft.myRigid.angularVelocity);
        v_angle_Forward = vectFuseAngularLocal.z;
        v_angle_Right = vectFuseAngularLocal.x;

        //aileron
        float rollControl = -v_angle_Forward * bankGain + bankOffset;
        if (ailLeft)
        {
            ailLeft.alpha_control = rollControl;
        }
        if (ailRight)
        {
            ailRight.alpha_control = -rollControl;
        }

        //elevator
        float pitchControl = v_angle_Right * pitchGain + pitchOffset;
        if (eleLeft)
        {
            eleLeft.alpha_control = pitchControl;
        }
        if (eleRight)
        {
            eleRight.alpha_control = pitchControl;
        }

        //rudder
        float yawControl = inputRud * RuddInputGain;
        if (rudder)
        {
            rudder.alpha_control = yawControl;
        }
        if (rudder2)
        {
            rudder2.alpha_control = yawControl;
        }
    }
    #endregion

    #region Other Function
    private void PilotEjected()
    {
        // Inputs are no longer polled, so inputAil, inputEle, inputRud and inputThrottle keep
        // whatever values they last held.
        enablePilotInput = false;
        enableThrottleInput = false;
    }

    private void Explode()
    {
        PilotEjected();
    }
    #endregion
}
