/*
 * Runs one aircraft through a catapult launch as a state machine. OnTriggerEnter picks up a
 * Player-tagged aircraft that carries SimCatapultData. FixedUpdate then centres it and steps it
 * from Idle to Align to Attach, and the Invoked AttachNow and AttachDone bring it to Rampup. A
 * MaxPower message moves Rampup to Launch, and Launch() later removes the blocker. From Rampup on,
 * the aircraft is pulled toward tPuller until it is within 10 units, then released, and the
 * catapult returns to Idle.
 */
using UnityEngine;

public class SimCatapult : MonoBehaviour {
	/// <summary>
	/// Every blast-door and sound message this catapult sends upward carries this id, and the
	/// remote handlers below act only on a matching id.
	/// </summary>
	public int catID;

	public Rigidbody rigShip;
	public float launchForce = 50000;

	public float alignSense = 3;
	public float attachDelay = 10;

	public CatMode catMode;
	/// <summary>
	/// Mode at the end of the last physics step, so the empty-catapult branch sends the blast-door
	/// lower message only on the step the mode turns Idle.
	/// </summary>
	public CatMode prevCatMode;

	public Transform tAircraft;
	public Transform tPuller;
	
	public float dist; 
	public float pullerDist;

	public GameObject blocker;
	
	Transform t;

	public enum CatMode{
		Idle,
		Align,
		Attach,
		Rampup,
		Launch
	}

	SimCatapultData catapultData;

	public SimCarrierAniMixer carrierAnimationMixer;
	public string blastDoorAniName="blast_door_3";

	void Start(){
		t = transform;
		blocker.SetActive(false);
		chatAgent=FindObjectOfType<ChatBraretia>();
	}
	
	void FixedUpdate(){
		if(tAircraft){
			// On each physics step the aircraft takes the catapult's heading and keeps its own
			// pitch and roll.
			tAircraft.eulerAngles = new Vector3(tAircraft.eulerAngles.x, t.eulerAngles.y, tAircraft.eulerAngles.z);

			if(catMode==CatMode.Rampup || catMode==CatMode.Launch){
				// The pull runs in both Rampup and Launch. LookAt points the puller's forward at
				// the aircraft, so its negative is the pull direction. The blocker stays enabled
				// until Launch() runs.
				pullerDist = Vector3.Distance(tAircraft.position, tPuller.position);
				if(pullerDist>10){
					tPuller.LookAt(tAircraft);
					tAircraft.GetComponent<Rigidbody>().AddForce(-tPuller.forward*launchForce);
				}else{
					pullerDist =0;
					dist=0;
					tAircraft.BroadcastMessage("EnableSteering", SendMessageOptions.DontRequireReceiver);
					tAircraft = null;
					catMode=CatMode.Idle;
					SendMessageUpwards("CatapultBlastDoor_Lower", catID);
				}
				// This return skips the prevCatMode update, so after a release the empty branch on
				// the next step sends CatapultBlastDoor_Lower once more.
				return;
			}
		
			if(catMode==CatMode.Idle){
				// The aircraft is centred on the catapult in x and z at its own height, and Align
				// follows on the next physics step.
				tAircraft.position = new Vector3(t.position.x , tAircraft.position.y, t.position.z);
				catMode=CatMode.Align;
			}else if(catMode==CatMode.Align){
				blocker.SetActive(true);
				// With a zero delay, AttachNow runs after this step rather than inline.
				// FixedUpdate then does nothing in Attach until AttachDone sets Rampup attachDelay
				// seconds later.
				Invoke("AttachNow", 0);
				catMode=CatMode.Attach;
				tAircraft.BroadcastMessage("DisableSteering", SendMessageOptions.DontRequireReceiver);
			}
		}else{
			catMode=CatMode.Idle;
			if(prevCatMode!=catMode){
				SendMessageUpwards("CatapultBlastDoor_Lower", catID);
				Debug.Log(Time.time);
			}
		}
		prevCatMode=catMode;
	}

	void AttachNow(){
		Debug.Log("Catapult Attaching");
		chatAgent.AddMessage("IDLE your throttle!");
		Invoke("AttachDone",attachDelay);
		SendMessageUpwards("CatapultBlastDoor_Raise", catID);
	}

	void AttachDone(){
		Debug.Log("======== Catapult Attach Done, Rampup!");
		chatAgent.AddMessage("MAX POWER!");
		catMode=CatMode.Rampup;
	}

	void MaxPower(){
		// Only Rampup reacts, so a repeated MaxPower during Launch schedules no second Launch.
		if(catMode==CatMode.Rampup){
			catMode=CatMode.Launch;
			// The int overload of Random.Range excludes its maximum, so Launch fires 3, 4, 5 or 6
			// seconds later.
			Invoke("Launch",Random.Range(3,7));
		}
	}

	void Launch(){
		blocker.SetActive(false);
		tAircraft.BroadcastMessage("CatapultLaunchSoundPlay");
		SendMessageUpwards("CatapultLaunchSoundPlay", catID);
	}

	void remoteCatapultLaunchSoundPlay(int catid){
		if(catid==catID)
			GetComponent<AudioSource>().Play();
	}

	void remoteCatapultBlastDoor_Raise(int catid){
		if(catid==catID)
		carrierAnimationMixer.PlayAnimationToggle(blastDoorAniName, 2, false);
	}

	void remoteCatapultBlastDoor_Lower(int catid){
		if(catid==catID)
		carrierAnimationMixer.PlayAnimationToggle(blastDoorAniName, 1, true);
	}

	ChatBraretia chatAgent;

	void OnTriggerEnter(Collider other) {
		if(other.tag=="Player"){
			Transform hitRoot = other.transform;
			catapultData = hitRoot.GetComponent<SimCatapultData>();
			// A Player without SimCatapultData is ignored. Otherwise its force and blocker depth
			// replace this catapult's values.
			if(catapultData){
				launchForce= catapultData.launchForce;
				blocker.transform.localPosition = new Vector3(blocker.transform.localPosition.x, blocker.transform.localPosition.y, catapultData.blocker_Z_dist);
				tAircraft = hitRoot.transform;	
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		// During Launch the aircraft stays held after leaving the trigger, so the pull to tPuller
		// continues.
		if(other.tag=="Player" && (catMode!=CatMode.Launch ))
			tAircraft = null;
	}
}
