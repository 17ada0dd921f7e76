/*
 * While activate_auto_pilot is set, writes throttle, elevator, aileron and, for AI, rudder inputs
 * into SimAircraftControl each physics step. StartAutoPilot takes the current airspeed, altitude
 * and bank as targets and takes over pilot input, and StopAutoPilot hands control back. Pitch
 * follows one of three paths: terrain following from TFR_Radar, pitch-angle tracking for AI, or
 * altitude hold for the player. Taps and messages start and stop it by broadcasting through the
 * parent.
 */
using UnityEngine;

public class SimPlaneAutoPilot : MonoBehaviour
{
    public bool isAI;

    public bool activate_auto_pilot; //flag for activation of the auto pilot
    public SimAircraft simAircraft; //reference to SimAircraft.cs
    public SimAircraftControl simAircraftControl;
    public TFR_Display TFR_Radar;
    [HideInInspector]
    public bool TFRModeOn = false; //is TFR active
    public float aircraftAGL;
    public float aircraftASL;
    public float aircraftAirSpeed;
    public float aircraftHeading;

    public Vector3 setHeadingVector = Vector3.zero;

    public float setASL;

    public float setAirSpeed;
    public float gainThrottle = 1;

    public float gainPitch = 0.1f;

    public float gainPitchDamper = 1f;

    public float verticalSpeedLimit = 300f;

    public float gainRoll = 0.01f;

    public float gainYaw = 0.01f;

    public float setBankAngle;

    public float gainHeading = 7.5f;

    public float setPitchAngle;

    public float outPitch;
    public float outRoll;
    public float outThrottle;
    public float outYaw;

    public float outBankAngle;
    public float outPitchAngle;

    public float maxPitchAngle = 30.0f;

    public float maxBankAngle = 70;

    public float outBearing;
    public float limitStickControl = 0.2f;

    public float limitThrottleMax = 1.0f;
    public float limitThrottleMin = 0.0f;

    public bool headingLCK = false;

    public float APmaxAirSpeed = 200.0f;

    public bool enable_AutoThrottle = true;
    public bool enableElevatorControl = true;
    public bool enableAileronControl = true;
    public bool enableRuddControl = true;

    //local position
    public Vector3 posTarget;

    float altError;

    float orgPitchGain;

    TouchReceiver btnAuto;

    Transform t;

    #region private staus variable

    /// <summary>
    /// StartAutoPilot sets this to whether the autopilot was already on, StopAutoPilot clears it,
    /// and ResumeAutoPilot reads it.
    /// </summary>
    public bool prev_active_autopilot = false;

    StatTextManager statsText;

    #endregion

    void Start()
    {
        statsText = FindObjectOfType<StatTextManager>();
        headingLCK = false;
        t = transform;
        orgPitchGain = simAircraftControl.pitchGain;

        // Needs a parent transform. Only an aircraft whose parent is tagged Player claims the
        // touch autopilot button.
        if(t.parent.tag == "Player")
        {
            FindObjectOfType<AdvancedTouchControlController>().goAutoPilot = this.gameObject;
            FindObjectOfType<AdvancedTouchControlController>().EnableTapAuto(true);
            statsText.Clear();
        }

        // When offline, a player's (not an AI's) autopilot engages automatically half a second after start.
        if(!Global.playOnlineMode && !isAI)
        {
            Invoke("StartAutoPilot", 0.5f);
        }
    }

    void RequestSyncConnnect(GameObject source)
    {
        source.BroadcastMessage("SetAutoPilotSync", gameObject, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Setting this after Start still changes the pitch and rudder handling, but not the automatic
    /// engage that Start sets up.
    /// </summary>
    void SetAIAircraft()
    {
        isAI = true;
    }

    void FixedUpdate()
    {
        // These readouts are refreshed every step, even while the autopilot is off.
        aircraftAGL      = simAircraft.altitudeAGL;
        aircraftASL      = simAircraft.altitude;
        aircraftAirSpeed = simAircraft.fwdAirspeed;
        aircraftHeading  = t.eulerAngles.y;

        if (!activate_auto_pilot)
            return;

        if (enable_AutoThrottle)
        {
            simAircraftControl.enableThrottleInput = false;

            // Example: target 150, speed 140 and gain 1 give 10, held to 1.0. A speed of 150.5
            // gives -0.5, held to 0.
            outThrottle = Mathf.Min(Mathf.Max((setAirSpeed - aircraftAirSpeed) * gainThrottle, limitThrottleMin), limitThrottleMax);

            simAircraftControl.inputThrottle = outThrottle;

        }

        if (headingLCK)
        {
            // The error is wrapped into -180..180. A target of 10 with heading 350 gives -340,
            // which becomes 20, so the turn takes the short way.
            outBearing = setHeadingVector.y - aircraftHeading;
            if (outBearing > 180) outBearing = outBearing - 360;
            else if (outBearing < -180) outBearing = outBearing + 360;
            // Here -(20 * 7.5) = -150 is clamped to -70, and the bank eases toward it at a quarter
            // of the step time per step.
            outBankAngle = Mathf.Lerp(outBankAngle, -Mathf.Min(Mathf.Max(outBearing * gainHeading, -maxBankAngle), maxBankAngle), Time.deltaTime * 0.25f);
        }
        else
        {
            float joystickFactor = 0;

            if(!isAI)
            {
                // Stick rudder offsets the bank target. rudderControl 0.1 adds -30 degrees to
                // setBankAngle before the clamp.
                joystickFactor = AdvancedTouchControlController.rudderControl * -300f;
            }

            outBankAngle = Mathf.Min(Mathf.Max(joystickFactor + setBankAngle, -maxBankAngle), maxBankAngle);
        }

        // This uses altError from the previous step, because the branches below update it
        // afterward. Subtracting vertical speed damps climbs and dives.
        outPitchAngle = Mathf.Lerp(outPitchAngle, Mathf.Min(Mathf.Max((altError) * 0.5f - simAircraft.verticalSpeed * 4.0f, -maxPitchAngle), maxPitchAngle), Time.deltaTime * 0.75f);

        //pitch control
        if (enableElevatorControl)
        {
            if (TFRModeOn)
            {
                // First eases altError into -verticalSpeedLimit..2*verticalSpeedLimit, then eases
                // it toward the radar target error clamped to ±verticalSpeedLimit.
                altError = Mathf.Lerp(altError, Mathf.Clamp(altError, -verticalSpeedLimit, verticalSpeedLimit * 2), Time.deltaTime * 0.5f);
                setASL = TFR_Radar.target_ASL;
                altError = Mathf.Lerp(altError, Mathf.Max(Mathf.Min(setASL - aircraftASL, verticalSpeedLimit), -verticalSpeedLimit), Time.deltaTime * 2.0f);

                // The output is clamped to ±limitStickControl and then tripled, so at the default
                // of 0.2 it spans ±0.6.
                outPitch = Mathf.Min(Mathf.Max((altError - simAircraft.verticalSpeed * gainPitchDamper) * gainPitch, -limitStickControl), limitStickControl) * 3;

                simAircraftControl.inputEle = -outPitch;

            }

            else if (isAI)
            {
                altError = setASL - aircraftASL;

                outPitch = Mathf.Min(Mathf.Max((outPitchAngle - simAircraft.pitchAngle) * 0.1f, -limitStickControl), limitStickControl);

                simAircraftControl.inputEle = -outPitch;
            }
            else
            {
                // Altitude hold works only while vertical speed is under 10. Faster climbs or
                // dives move the target to the current altitude, so the pitch term only damps.
                if(Mathf.Abs(simAircraft.verticalSpeed) < 10.0f)
                {
                    altError = setASL - aircraftASL;
                }
                else
                {
                    //take back the control
                    setASL = aircraftASL;
                    altError = 0;
                }

                // Example: altError 20, vertical speed 0 and gainPitch 0.1 give 2, clamped to 0.2
                // and doubled to 0.4, then sent as -0.4.
                outPitch = Mathf.Clamp((altError - simAircraft.verticalSpeed * 2.0f) * gainPitch, -limitStickControl, limitStickControl) * 2f;

                simAircraftControl.inputEle = -outPitch;
            }
        }

        //roll control
        if (enableAileronControl)
        {
            outRoll = Mathf.Min(Mathf.Max((simAircraft.bankAngle - outBankAngle) * gainRoll, -limitStickControl), limitStickControl);
            simAircraftControl.inputAil = outRoll;
        }


        if(enableRuddControl)
        {
            if(isAI)
            {
                // Rudder fades linearly to zero at 60 degrees of actual bank. A target of -30 at a
                // bank of 30 gives 30 * 0.006 * 0.5 = 0.09.
                simAircraftControl.inputRud = -outBankAngle * 0.006f * Mathf.Clamp(1.0f - Mathf.Abs(simAircraft.bankAngle) /60.0f, 0.0f, 1.0f);
            }
        }

        //pitchgaincontrol
        if (aircraftAirSpeed >= 600)
        {
            // Cut to 40% at 600 and above and to 50% above 480. At exactly 480 the gain saved in
            // Start is kept.
            simAircraftControl.pitchGain = orgPitchGain * 0.4f;
        }
        else if (aircraftAirSpeed > 480 && aircraftAirSpeed < 600)
        {
            simAircraftControl.pitchGain = orgPitchGain * 0.5f;
        }
        else
        {
            simAircraftControl.pitchGain = orgPitchGain;
        }

    }

    void StartAutoPilot()
    {
        // A bank steeper than 30 degrees is kept as the target; a shallower one levels the wings.
        if (Mathf.Abs(simAircraft.bankAngle) > 30)
        {
            setBankAngle = simAircraft.bankAngle;
        }
        else
        {
            setBankAngle = 0;
        }

        prev_active_autopilot = activate_auto_pilot;

        setHeadingVector = Vector3.zero;

        // When terrain following engages, setASL is not set here; FixedUpdate takes it from the
        // radar each step.
        if (TFR_Radar != null && simAircraft.altitudeAGL <= TFR_Radar.max_TFR_engage_ALT)
        {
            TFR_Radar.isActive = true;
            TFRModeOn = true;
        }
        else
        {
            if (TFR_Radar)
                TFR_Radar.isActive = false;
            TFRModeOn = false;
            setASL = simAircraft.altitude;
        }


        // The current speed is capped at APmaxAirSpeed, so 250 becomes 200 at the default.
        setAirSpeed = Mathf.Min(simAircraft.fwdAirspeed, APmaxAirSpeed);
        activate_auto_pilot = true;
        simAircraftControl.enablePilotInput = false;
        if (enable_AutoThrottle)
            simAircraftControl.enableThrottleInput = false;
        else
        {
            simAircraftControl.enableThrottleInput = true;
        }

    }

    void StopAutoPilot()
    {
        prev_active_autopilot = false;

        if (TFR_Radar)
            TFR_Radar.isActive = false;
        TFRModeOn = false;
        // Restores the pitch gain that the speed schedule may have reduced.
        simAircraftControl.pitchGain = orgPitchGain;
        activate_auto_pilot = false;
        simAircraftControl.enablePilotInput = true;
        simAircraftControl.enableThrottleInput = true;
    }

    /// <summary>
    /// Stops the autopilot unless prev_active_autopilot is set.
    /// </summary>
    void ResumeAutoPilot()
    {
        if (!prev_active_autopilot)
            BroadcastMessage("StopAutoPilot");
    }

    void TouchTap(string source)
    {

        if (source == "tapAuto")
        {
            if (activate_auto_pilot)
            {
                // Sending from the parent reaches every component under it, this one included.
                t.parent.BroadcastMessage("StopAutoPilot");
                statsText.AddText("AutoPilot OFF");
            }
            else
            {
                t.parent.BroadcastMessage("StartAutoPilot");
                statsText.AddText("AutoPilot ON");
            }

        }
    }

    /// <summary>
    /// Disabling the component stops FixedUpdate, so no further control inputs are written.
    /// </summary>
    void PilotEjected()
    {
        gameObject.GetComponent<SimPlaneAutoPilot>().enabled = false;
    }

}
