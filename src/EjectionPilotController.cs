/*
 * Drives an ejected seat and pilot through timed stages. Start schedules the canopy and camera
 * swap at 0.25 s, physics and the launch impulse at 0.75 s, the rocket motor at 0.75 s, and motor
 * cut-off at rocketMotorTime. Update tracks height above the SeaLevel object and swings the body.
 * Below chuteDeployAlt it drops the seat and broadcasts DeployChute, which opens the chute three
 * seconds later. The first contact with layer 4 or 8 destroys the object, and an open chute first
 * asks the flight environment to spawn a downed pilot.
 */
using UnityEngine;
using System.Collections;

public class EjectionPilotController : MonoBehaviour {
	public int PrimarySideCode;
	public GameObject flightENV;

	public bool isFPVMode;
	public Transform tFPV_HeadMount;
	public Transform tCG;
	public Vector3 velocity;

	public GameObject CameraPivot_prefab_3;


	public GameObject goCanopy;
	public GameObject goFlames;
	public GameObject goSeat;
	public GameObject go_1_PilotSeated;
	public GameObject go_2_ChuteOpen;

	public float ASL;

	public bool isRemote;
	public bool isAI;
	public GameObject camPivot;

	Transform	t;
	Transform	tSeaLevel;
	bool		isSeatDetach;
	bool		isChuteOpen;

	bool		isActiveStab;
	bool		isMotorAct;

	Rigidbody 	rigSeat;

	bool		isTouchGround;

	public float mass = 130f;
	public float drag = 0.1f;
	public float angularDrag = 0.1f;
	public string downedPilotPrefabName	= "AI_US_downed_pilot_network";
	public float rocketMotorTime = 1;
	public float initialForce = 100f * 1000f;
	public float durationForce = 5f * 1000f;
	public float earlyStabFact;
	bool maintainEarlyStab;
	/// <summary>
	/// Height above the SeaLevel object at which the seat drops and the chute sequence starts.
	/// </summary>
	float chuteDeployAlt = 1500;

	float swingTime;
	/// <summary>
	/// Swing amplitude in degrees. Start randomizes it to 90–120, and Update eases it toward 5.
	/// </summary>
	float swingFactor = 120;
	float swingSpeed = 1;
	/// <summary>
	/// A random phase of 0 to about pi, so separate pilots do not swing in step.
	/// </summary>
	float randomSwingStartTime;
	// Use this for initialization
	void Start () {
		swingFactor = Random.Range(90f, 120f);
		randomSwingStartTime = Random.Range(0f, 3.14f);
		if (GetComponent<AudioSource>()) {GetComponent<AudioSource>().Play();}
		if (goFlames) {goFlames.SetActive(false);}
		flightENV = GameObject.FindGameObjectWithTag("FlightEnvironment");
		if (go_1_PilotSeated) {go_1_PilotSeated.SetActive(true);}
		go_2_ChuteOpen.SetActive(false);
		t = transform;
		Invoke("SlowStart1", 0.25f);
		Invoke("SlowStart2", 0.75f);
		Invoke("SlowStart3", 0.75f);
		Invoke("SlowStart4", rocketMotorTime);

		// Update reads tSeaLevel from the first frame to compute ASL.
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
	}

	void SlowStart1()
	{
		if (goCanopy)
		{
			Rigidbody rigCan = goCanopy.AddComponent<Rigidbody>();
			rigCan.velocity = velocity;
			rigCan.mass = 30f;
			rigCan.drag = 1f;
			// The canopy gets 30000 up and 5000 backward along the seat's axes, a spin about x,
			// and is freed and destroyed after 20 s.
			rigCan.AddForce(t.up * 30 * 1000f);
			rigCan.AddForce(-t.forward * 5 * 1000f);
			rigCan.angularVelocity = new Vector3(40f, 0f, 0f);
			goCanopy.transform.parent = null;
			goCanopy.AddComponent<TimedDestroy>().ApplyTime(20f);
		}
		// Remote and AI copies stop after the canopy; only the local pilot swaps cameras and touch
		// controls.
		if (isRemote || isAI) {return;}

		GameObject cam1 = null;
		GameObject cam2 = null;
		GameObject cam3 = null;
		cam1 = GameObject.FindGameObjectWithTag("CamPivot1");	
		if (cam1)
		{
			Destroy(cam1);
		}
		cam2 = GameObject.FindGameObjectWithTag("CamPivot2");	
		if (cam2)
		{
			Destroy(cam2);
		}
		cam3 = GameObject.FindGameObjectWithTag("CamPivot3");	
		if (cam3)
		{
			Destroy(cam3);
		}

		FindObjectOfType<BasicTouchControlManager>().SetControlMode(BasicTouchControlManager.ControlMode.NONE);
		
		if (!isRemote && CameraPivot_prefab_3)
		{
			camPivot = Instantiate(CameraPivot_prefab_3, transform.position, transform.rotation) as GameObject;
			if (isFPVMode)
			{
				// In FPV mode the new camera pivot sits exactly on the head mount and moves with
				// it.
				camPivot.transform.parent = tFPV_HeadMount;
				camPivot.transform.localPosition = Vector3.zero;
			}
			
		}
	}

	void SlowStart2()
	{
		// The Rigidbody first exists here, at 0.75 s. It inherits the aircraft velocity, and later
		// GetComponent<Rigidbody>() calls rely on it.
		gameObject.AddComponent<Rigidbody>().mass = mass;
		GetComponent<Rigidbody>().drag = drag;
		GetComponent<Rigidbody>().angularDrag = angularDrag;
		GetComponent<Rigidbody>().velocity = velocity;
		GetComponent<Rigidbody>().centerOfMass = tCG.localPosition;

		// Unparenting lets the seat leave the aircraft, which spawned it as a child.
		transform.parent = null;

		GetComponent<Rigidbody>().AddForce(transform.up * initialForce);
		GetComponent<Rigidbody>().AddTorque(Random.Range(50f, 200f) , 
		                                    Random.Range(50f, 200f) , 
		                                    Random.Range(50f, 200f));
	}

	void SlowStart3()
	{
		isMotorAct = true;
		if (goFlames) goFlames.SetActive(true);
		Time.timeScale = 1;
	}
	void SlowStart4()
	{
		isMotorAct = false;
		if (goFlames) Destroy(goFlames);
		// Arms the altitude check in Update that drops the seat and deploys the chute.
		isSeatDetach = true;
	}

	void OnCollisionStay(Collision collision)
	{
		if (isTouchGround) return;
		// Layers 4 and 8 count as ground; isTouchGround keeps this to a single contact.
		if (collision.contacts[0].otherCollider.gameObject.layer == 4 ||
		    collision.contacts[0].otherCollider.gameObject.layer == 8)
		{
			isTouchGround = true;
			// Only a local pilot with an open chute spawns a downed pilot. The args are rotation,
			// position relative to sea level, prefab name and side code. Every ground contact
			// destroys this object either way.
			if (isChuteOpen && !isRemote && downedPilotPrefabName != null && downedPilotPrefabName != string.Empty)
			{
				object[] args = new object[4];
				args[0] = t.rotation;
				args[1] = t.position - tSeaLevel.position;
				args[2] = downedPilotPrefabName;
				args[3] = PrimarySideCode;
				
				flightENV.BroadcastMessage("RequestSpawnSceneObject", args); 
				flightENV.BroadcastMessage("PlayerParachuteLanded"); 
			}
			Destroy(gameObject);
		}
	}

	void FixedUpdate () {
		if (isMotorAct)
		{
			GetComponent<Rigidbody>().AddForce(t.up * durationForce);
		}
	}

	void Update () {
		// maintainEarlyStab latches once the motor fires. After that, a positive earlyStabFact
		// slerps pitch and roll toward level while keeping yaw.
		if (isMotorAct && !maintainEarlyStab)
		{
			maintainEarlyStab = true;
		}
		if (earlyStabFact > 0 && maintainEarlyStab && !isMotorAct)
		{

			t.rotation = Quaternion.Slerp(t.rotation, Quaternion.Euler(0, t.localEulerAngles.y, 0), Time.deltaTime * earlyStabFact);
		}
		ASL = (t.position - tSeaLevel.position).y;

		if (isActiveStab  || isMotorAct)
		{
			// The swing applies the same sine to x and z. swingFactor closes about deltaTime*0.25
			// of its gap to 5 each frame. At 60 fps from 120, that is about 0.48 degrees in the
			// first frame.
			swingTime = Time.time + randomSwingStartTime;
			swingFactor = Mathf.Lerp(swingFactor, 5, Time.deltaTime*0.25f);
			t.eulerAngles = new Vector3(Mathf.Sin(swingTime*swingSpeed) * swingFactor, 
			                            t.eulerAngles.y, 
		                                Mathf.Sin(swingTime*swingSpeed) * swingFactor);
		}

		if (isSeatDetach && ASL < chuteDeployAlt)
		{
			// Pilot mass drops to 90 as the 150-mass seat leaves. The seat takes the pilot's
			// velocity and spin and gets a 20000 backward push.
			GetComponent<Rigidbody>().mass = 90f;
			isSeatDetach = false;
			if (goSeat)
			{
				rigSeat = goSeat.AddComponent<Rigidbody>();
				rigSeat.velocity = GetComponent<Rigidbody>().velocity;
				rigSeat.angularVelocity = GetComponent<Rigidbody>().angularVelocity;
				rigSeat.mass = 150f;
				rigSeat.drag = GetComponent<Rigidbody>().drag;
				rigSeat.angularDrag = 0.5f;
				rigSeat.AddForce(-t.forward * 20f * 1000f);
				// Two seconds later the seat gets a 20 s TimedDestroy.
				Invoke("AddColliderForSeat", 2);
				goSeat.transform.parent = null;
			}
			// DeployChute below waits three seconds, then swaps to the open-chute model and raises
			// drag to 1.
			BroadcastMessage("DeployChute");
		}


	}

	void AddColliderForSeat()
	{
		rigSeat.gameObject.AddComponent<TimedDestroy>().ApplyTime(20f);
	}

	void OnDestroy()
	{
		// Removes the camera pivot that SlowStart1 created for the local pilot.
		if (camPivot)
		{
			Destroy(camPivot);
		}
	}

	IEnumerator DeployChute()
	{
		yield return new WaitForSeconds(3);

		// isActiveStab keeps the swing running under the chute after the motor has stopped.
		isActiveStab = true;
		isChuteOpen = true;
		if (go_1_PilotSeated) {go_1_PilotSeated.SetActive(false);}
		go_2_ChuteOpen.SetActive(true);
		GetComponent<Rigidbody>().drag = 1f;
		GetComponent<Rigidbody>().angularDrag = 0.1f;
	}


}
