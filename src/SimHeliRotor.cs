/*
 * Models a helicopter's main and tail rotor. Update derives rotor RPM from engine RPM and forward
 * airspeed, and sets the throttle-scaled rotor_Velocity and the rudder-based tail_Rotor_Velocity.
 * It also switches between spinning and static blade renderers, drives animation and sound, and
 * computes liftForce, which SimFuelConsumption reads. FixedUpdate applies the rotor's upward force
 * at the rotor position, rotates the aircraft toward its yaw-only orientation, and applies
 * relative torque. RotorFailed removes the tail-rotor part of that torque.
 */
using UnityEngine;

public class SimHeliRotor : MonoBehaviour {

	// Animation System
	public Animation rotorsAnimation;
	public AnimationClip rotorsAnimationClip;
	public float rotorMaxRenderStaticRPM = 100f;
	public Renderer[] rotorSpinRender;
	public Renderer[] rotorStaticRender;
	
	// Wind

	public SimAtmosphere atmosphere;
	public SimAircraftControl aircraftControl;
	public SimAircraft aircraft;
	public SimTurbineEngine heliEngine;
	private Transform t;
	private Transform t_aircraft;
	private Rigidbody aircraftRig;
	
	public AudioSource rotorSoundEffect;
	public float rotorSoundPitchFactor = 0.0025f;
	public float rotorSoundVolumeFactor = 0.0025f;
	public AudioSource bladeSoundEffect;
	public float bladeSoundPitchFactor = 0.00001f;
	public float bladeSoundVolumeFactor = 0.00001f;
	
	public float EngineRPM;
	public float RotorRPM;

	private float maxRotorRPM;
	public float gearRatio = 0.1f;	
	
	public float liftForce = 0f;
	public float liftFactor = 1f;

	public float stablizeConst = 0.1f;
	public float max_Rotor_Force = 40000f;
	public float rotor_Velocity  =  0;
	
	public bool isRotorFailed = false;
	public float max_tail_Rotor_Force = 200000f;
	public float tail_Rotor_Velocity;
	public float forward_Rotor_Torque_Multiplier  =  4.0f;
	public float sideways_Rotor_Torque_Multiplier  =  1;
	public float TailRotorFailedFactor = 10f;

	public float rotorAnimationFactor = 0.75f;
	
	void Start () {
	
		aircraftRig = aircraft.myRigid;
		t = transform;
		t_aircraft = aircraft.myRigid.transform;
	
		// This is the cap for RotorRPM: an engineMaxRPM of 3000 × 0.1 gives 300.
		maxRotorRPM = heliEngine.engineMaxRPM * gearRatio;
		

		rotorsAnimation.GetComponent<Animation>()[rotorsAnimationClip.name].blendMode = AnimationBlendMode.Blend;
		rotorsAnimation.GetComponent<Animation>().Blend(rotorsAnimationClip.name);
	}
	

	private float maxAlpha = 30f;
	
	private Vector3 vLocal;
	private float alpha;
	
	void Update () {
	
		vLocal = transform.InverseTransformDirection(aircraftRig.velocity);
		// The descent angle in degrees is divided by 30 and clamped to 0..1; sinking 1 while
		// moving 1 horizontally gives 45 / 30, clamped to 1.
		alpha = - Mathf.Atan2(vLocal.y, new Vector2(vLocal.z, vLocal.x).magnitude) * Mathf.Rad2Deg/maxAlpha;

		if (alpha < 0f)
		alpha = 0f;
		if (alpha > 1f)
		alpha = 1f;
	
		EngineRPM = heliEngine.engineRPM;
		// Airspeed adds 10 RPM per unit before the cap: engine 2000 at speed 50 gives 200 + 500 =
		// 700, capped at 300.
		RotorRPM = EngineRPM * gearRatio + aircraft.fwdAirspeed * 10f;
		if (RotorRPM > maxRotorRPM){
			 RotorRPM = maxRotorRPM;
		}
	
		// With the defaults, 40000 / 200000 gives 0.2.
		float tail_max_Rotor_Force = max_Rotor_Force * 1/max_tail_Rotor_Force;
		
		// The throttle is scaled by the fraction of maximum rotor RPM; at the cap it equals the
		// throttle.
		rotor_Velocity = aircraftControl.inputThrottle * RotorRPM / maxRotorRPM ;
	
		tail_Rotor_Velocity = tail_max_Rotor_Force - aircraftControl.inputRud ;
	
		// Above 100 RPM the spinning renderers show and the static ones hide.
		if (RotorRPM > rotorMaxRenderStaticRPM){
			foreach(Renderer render in rotorSpinRender){
				render.enabled = true;
			}
			foreach(Renderer render in rotorStaticRender){
				render.enabled = false;
			}
		}else{
			foreach(Renderer render in rotorSpinRender){
				render.enabled = false;
			}
			foreach(Renderer render in rotorStaticRender){
				render.enabled = true;
			}
		}
	
		rotorsAnimation[rotorsAnimationClip.name].speed = RotorRPM * rotorAnimationFactor;
		
		if (rotorSoundEffect)
		rotorSoundEffect.pitch = RotorRPM * rotorSoundPitchFactor;
		
		if (rotorSoundEffect)
		rotorSoundEffect.volume = RotorRPM * rotorSoundVolumeFactor;
	
		// liftForce is not applied as a force here; it feeds the blade sound below and fuel flow
		// elsewhere.
		liftForce = EngineRPM * liftFactor * aircraftControl.inputThrottle * atmosphere.density;
		
		if (bladeSoundEffect)
		bladeSoundEffect.pitch = liftForce * bladeSoundPitchFactor + EngineRPM * 0.0001f;
		
		if (bladeSoundEffect)
		bladeSoundEffect.volume = liftForce * bladeSoundVolumeFactor + EngineRPM * 0.0001f;
	}
	
	void FixedUpdate(){
	
	// Main Rotor
		Vector3 torqueForce =  Vector3.zero;
		
		Vector3 thrust_direction = new Vector3(aircraftControl.inputEle * forward_Rotor_Torque_Multiplier,  1.0f,  -aircraftControl.inputAil * sideways_Rotor_Torque_Multiplier);
		
		// The constant 1 in y adds max_Rotor_Force of yaw torque every step, while elevator and
		// aileron add torque scaled by 4 and 1.
		torqueForce += thrust_direction * max_Rotor_Force;
	
		// An extra lift term grows with alpha and horizontal speed: alpha 1 at speed 20 adds 40000
		// × 20 × 0.1 = 80000.
		aircraftRig.AddForceAtPosition(t_aircraft.up * max_Rotor_Force * rotor_Velocity + t_aircraft.up * max_Rotor_Force * alpha* new Vector2(vLocal.x, vLocal.z).magnitude * 0.1f, t.position );

			// The blend rate is the physics step times stablizeConst, the global heli constant and
			// 0.3.
			t_aircraft.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0), Time.deltaTime * stablizeConst * GlobalInput.heliStabConstant * 0.3f);
		
	// Tail Rotor
	
		if (!isRotorFailed)
		torqueForce -=   Vector3.up * max_tail_Rotor_Force * tail_Rotor_Velocity;
	
		aircraftRig.AddRelativeTorque(torqueForce);
	}
	
	
	void RotorFailed(){
		isRotorFailed = true;
	}
	
}
