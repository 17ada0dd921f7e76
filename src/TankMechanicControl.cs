/*
 * Drives a tracked vehicle from the shared touch joystick: each frame the stick becomes a throttle
 * and a steering offset, these are split into left and right track shares, and every wheel hinge
 * motor on each side gets a target velocity scaled by its share. Start must run before Update,
 * because it finds the touch controller used for the speed readout, moves the centre of mass and
 * calibrates the accelerometer. EngineFailed stops both sides, passes the same message to the
 * track animation and removes this component. SetEngineHP changes the motor force that SpinWheel
 * applies on later frames.
 */
using UnityEngine;

public class TankMechanicControl : MonoBehaviour 
{
	
	
	Transform t;
	
	public float leftWheelControl;
	public float rightWheelControl;
	public Transform tCG;
	public Rigidbody mainRig;
	public HingeJoint[] wheels_L;
	public HingeJoint[] wheels_R;
	public float speed = 0;
    public TrackAnimation trackAnimation;

    float motor_force = 100;
    public float maxWheelVelocity = 1500;
    public float engine_torque = 240;
    public float maxSpeed_ms = 13;
    public bool engineRunning = true;
    public float wheelBrakeTorque = 30f;
    public string speed_unit = "mph";
    public float conv_factor = 2.23694f;

    AdvancedTouchControlController advControl;

    float wheel_circumsphere;
    StatTextManager statsTextMan;
    float x;
    float throttle;
    float targetVel;

    void Start ()
    {
        // Runs first so that motor_force comes from the inspector's engine_torque instead of the
        // field default of 100; for example, 240 gives 12000.
        ApplyMotorForce();
        advControl = FindObjectOfType<AdvancedTouchControlController>();
        advControl.textSPEEDUnit.text = speed_unit;
		t = transform;
		// Rigidbody.centerOfMass is in the rigidbody's local space, so this matches tCG only when
		// tCG is a direct child of that object.
		mainRig.centerOfMass = tCG.localPosition;
        AdvancedTouchControlController._AccelerometerCalibrate();

        statsTextMan = FindObjectOfType<StatTextManager>();
	}

    // Update is called once per frame
    void Update()
    {
        // The speed is capped at maxSpeed_ms + 10, which is 23 m/s with the defaults. The readout
        // multiplies it by conv_factor, so 13 m/s shows as 29 mph.
        speed = Mathf.Min(mainRig.velocity.magnitude, maxSpeed_ms + 10);

        advControl.textSPEED.text = Mathf.RoundToInt(speed * conv_factor).ToString();

        Vector2 vehicle_joystick = AdvancedTouchControlController.vehicle_joyStick;
        // Only half the stick's sideways travel is used for steering, so a full sideways push
        // gives x = 0.5.
        x = vehicle_joystick.x * 0.5f;
        throttle = Mathf.Abs(vehicle_joystick.y);

        // Below -0.2 the tank reverses at half the maximum wheel velocity (-750 by default), and
        // steering is flipped so the stick turns the same way in reverse. Between -0.2 and 0 the
        // throttle is still |y| but it drives forward, so y = -0.1 creeps forward at 0.1.
        if(vehicle_joystick.y <= -0.2f)
        {
            targetVel = -maxWheelVelocity * 0.5f;
            x = -x;
        }
        else
        {
            targetVel = maxWheelVelocity;
        }

        // Each share is clamped to 0..1, so a track is never driven backwards to turn. With y = 1
        // and a full sideways push, left = 1 and right = 0.5; with y = 0 the tank turns on one
        // track at 0.5 while the other stays at 0.
        leftWheelControl = Mathf.Clamp(throttle + x, 0f, 1f);
        rightWheelControl = Mathf.Clamp(throttle - x, 0f, 1f);

        // Above maxSpeed_ms the target drops to 75 %, for example 1500 → 1125, but the motors stay
        // powered.
        if(speed > maxSpeed_ms)
        {
            targetVel = targetVel * 0.75f;
        }

        SpinWheel(targetVel * leftWheelControl,wheels_L);
        SpinWheel(targetVel * rightWheelControl,wheels_R);

    }

    /// <summary>
    /// Sets the same target velocity on every hinge in the array.
    /// </summary>
    void SpinWheel(float targetVel, HingeJoint[] hinges)
    {
        foreach (HingeJoint hinge in hinges)
        {
            JointMotor motor = hinge.motor;
            
            // With no target and speed under 2 m/s, the hinge limits are turned on so the wheel is
            // held within the joint's configured range instead of rolling freely.
            if(targetVel == 0 && speed < 2)
            {
                hinge.useLimits = true;
            }else{
                hinge.useLimits = false;
            }

            motor.force = motor_force;
            motor.targetVelocity = targetVel;
            // JointMotor is a struct, so the edited copy has to be assigned back to take effect.
            hinge.motor = motor;
        }
    }

    /// <summary>
    /// Destroying the component stops Update from overwriting the zero targets on later frames, so
    /// the wheels keep their last motor settings.
    /// </summary>
    void EngineFailed()
    {
        statsTextMan.AddText("Engine Damaged");
        SpinWheel(0, wheels_L);
        SpinWheel(0, wheels_R);
        trackAnimation.BroadcastMessage("EngineFailed");
        // Destroy this component because we no longer use it.
        Destroy(GetComponent<TankMechanicControl>());
    }

    void SetEngineHP(float hp)
    {
        engine_torque = hp;
        ApplyMotorForce();
    }

    void ApplyMotorForce()
    {
        // This magic number converts HP to something termed as "force"
        motor_force = engine_torque * 50;
    }
}
