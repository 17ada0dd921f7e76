/*
 * Handles ejection from an aircraft. EjectNow disables pilot and throttle input and announces the
 * ejection, then waits 1 + delayTime seconds. It then ejects once, guarded by isEjected: it
 * notifies listeners, switches the local player's camera, toggles object lists, releases the
 * canopy and spawns the ejection seat prefab carrying the aircraft's velocity. Explode sends AI
 * aircraft through EjectNow and only hides objects for others. SetAIAircraft marks the aircraft as
 * AI before these run.
 */
using UnityEngine;
using System.Collections;

public class EjectionSeatManager : MonoBehaviour {
	public GameObject 	flightENV;
	public SimAircraftControl aircraftControl;
	public Rigidbody		platformRigid;
	public GameObject[]		gos_to_disable;
	public GameObject[]		gos_to_enable;
	public GameObject		prefab_ejection_seat;

	public bool test;
	public bool isEjected;

	public bool isRemote;
	public bool isAI;
	public bool isRearSeat;

	public float delayTime;
	public GameObject goEjectCanopy;
	Transform t;

	void SetAIAircraft () {
		isAI = true;
	}
	void Start()
	{
		t = transform;

		flightENV = GameObject.FindGameObjectWithTag("FlightEnvironment");

		// Only the local human aircraft registers its parent as the eject target on the touch
		// controls.
		if (isRemote || isAI) return;

		AdvancedTouchControlController atc = FindObjectOfType<AdvancedTouchControlController>();
		atc.goEject = t.parent.gameObject;
	}


	void DisableAircraftControl()
	{
		// Acts only until isEjected is set; throttle goes to zero 3 s later only if throttle input
		// was enabled.
		if (!isEjected && aircraftControl != null)
		{
			if (aircraftControl.enableThrottleInput)
			{
				Invoke("AutoThrottleDown", 3f);
			}
			aircraftControl.enableThrottleInput = false;
			aircraftControl.enablePilotInput = false;
		}
	}

	IEnumerator Explode()
	{
		yield return new WaitForSeconds(0f);
		if (isAI)
		{
			// AI aircraft eject automatically when they explode.
			BroadcastMessage("EjectNow");
			yield break;
		}

		foreach (GameObject go in gos_to_disable)
		{
			go.SetActive(false);
		}
		if (goEjectCanopy)
		{
			goEjectCanopy.SetActive(false);
		}

		
	}

	IEnumerator EjectNow()
	{
		DisableAircraftControl();

		if (platformRigid)
		{
			platformRigid.gameObject.BroadcastMessage("AnnounceEject", SendMessageOptions.DontRequireReceiver);

		}
		
		yield return new WaitForSeconds(1f);

		yield return new WaitForSeconds(delayTime);

		// isEjected is checked after the wait, so if EjectNow runs twice in that window, the first
		// to finish ejects and the second does nothing.
		if (!isEjected)
		{
			platformRigid.BroadcastMessage("PlayerEjected", SendMessageOptions.DontRequireReceiver);
			if (platformRigid)
			{
				Debug.Log(platformRigid.name + " ejecting");
				platformRigid.gameObject.BroadcastMessage("PilotEjected", SendMessageOptions.DontRequireReceiver);
			}
			
			isEjected = true;
			if (!isRemote)
			{
				SendMessageUpwards("PilotEjectNow", SendMessageOptions.DontRequireReceiver);
				if (!isAI)
				{
					if (!isRearSeat)
					{
						// Only the front seat reports PlayerEjected to the flight environment.
						flightENV.BroadcastMessage("PlayerEjected");
					}
					GameObject.FindGameObjectWithTag("CamManager").GetComponent<CameraManager>().ActiveCamera(2);
					Global.tailCamMountDelayMode(false);
				}
				
			}
			foreach (GameObject go in gos_to_disable)
			{
				go.SetActive(false);
			}

			foreach (GameObject go in gos_to_enable)
			{
				go.SetActive(true);
			}
			if (goEjectCanopy)
			{
				Invoke("EjectCanopy", 0.25f);
			}
			
			// The seat spawns at this transform with zero local pose and the aircraft's velocity;
			// EjectionPilotController unparents it at 0.75 s.
			GameObject goEjectSeat = Instantiate(prefab_ejection_seat, transform.position, transform.rotation) as GameObject;
			goEjectSeat.GetComponent<EjectionPilotController>().velocity = platformRigid.velocity; 
			goEjectSeat.transform.parent = transform;
			goEjectSeat.transform.localEulerAngles = Vector3.zero;
			goEjectSeat.transform.localPosition = Vector3.zero;

			CreditEject();
			
			// The "_Downed" suffix is appended each time an ejection completes here.
			platformRigid.gameObject.name = platformRigid.gameObject.name + "_Downed";
		}


	}

	void CreditEject()
	{
		// Only a local human front-seat ejection is recorded: the aircraft name, an eject count
		// increment and a saved session.
		if (!isRemote && !isAI && !isRearSeat)
		{
			PlayerPrefs.SetString(GlobalKey.lastCrashAircraftName, Global.PlayerAircraftName);
			GlobalGameSession.my_Eject += 1;
			GlobalGameSession.save();
		}
	}

	void EjectCanopy()
	{
		// Frees and re-shows the canopy hidden earlier, with the aircraft's velocity plus an
		// upward, backward and spinning push.
		goEjectCanopy.transform.parent = null;
		goEjectCanopy.SetActive(true);
		Rigidbody rigCan = goEjectCanopy.AddComponent<Rigidbody>();
		rigCan.velocity = platformRigid.velocity;
		rigCan.mass = 30f;
		rigCan.drag = 1f;
		rigCan.AddForce(t.up * 30 * 1000f);
		rigCan.AddForce(-t.forward * 5 * 1000f);
		rigCan.angularVelocity = new Vector3(40f, 0f, 0f);
		
		goEjectCanopy.AddComponent<TimedDestroy>().ApplyTime(20f);
	}

	void AutoThrottleDown()
	{
		// Runs three seconds after control is disabled, and only if throttle input was enabled
		// then.
		aircraftControl.inputThrottle = 0;
	}

}
