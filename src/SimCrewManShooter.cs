/*
 * Animates a deck crewman that follows one catapult's mode. Starting three seconds in, SlowUpdate
 * runs once a second and compares catapult.catMode with the last mode it saw. On a change it sends
 * a PlayAni message upward with shooterID, and the matching remotePlayAni handler swaps the clip.
 * AircraftEnter and AircraftExit set and clear tTarget, which Update turns the crewman toward.
 */
using UnityEngine;

public class SimCrewManShooter : MonoBehaviour {
	
	public int shooterID;
	public SimCatapult catapult;
	
	Transform t;
	
	public int mySide = 1;
	
	Vector3 orgLocalEulerAngles;
	public Transform tTarget;


	public AnimationClip clipForward;
	public AnimationClip clipStop;
	public AnimationClip clipMaxPower;
	public AnimationClip clipLaunch;
	public AnimationClip clipIdle;
	
	void Start(){
		t = transform;
		orgLocalEulerAngles = t.localEulerAngles;
		
		GetComponent<Animation>().clip = clipIdle;
		GetComponent<Animation>().Play();
		InvokeRepeating("SlowUpdate", 3, 1f);
	}
	
	/// <summary>
	/// Starts as Launch, so a catapult found Idle on the first tick counts as a finished launch:
	/// the target is cleared and the idle clip is sent.
	/// </summary>
	SimCatapult.CatMode prevCatmode = SimCatapult.CatMode.Launch;

	void SlowUpdate(){
		// Idle right after Launch means the aircraft was released, so the crewman stops tracking
		// it.
		if((catapult.catMode==SimCatapult.CatMode.Idle) && (prevCatmode==SimCatapult.CatMode.Launch)){
			tTarget = null;
		}
		
		if(catapult.catMode != prevCatmode){
			prevCatmode = catapult.catMode;
			
			// With no target, any mode change gives the idle clip, and the switch runs only while
			// an aircraft is tracked.
			if(tTarget==null){
				SendMessageUpwards("PlayAniIdle", shooterID);
				return;
			}
			
			// Align has no case, so that mode leaves the current clip playing.
			switch(catapult.catMode){
				
				case SimCatapult.CatMode.Idle:
					SendMessageUpwards("PlayAniForward", shooterID);
					break;
				case SimCatapult.CatMode.Attach:
					SendMessageUpwards("PlayAniStop",shooterID);					
					break;
					
				case SimCatapult.CatMode.Rampup:
					SendMessageUpwards("PlayAniMax", shooterID);
					break;
				case SimCatapult.CatMode.Launch:
					
					SendMessageUpwards("PlayAniLaunch", shooterID);
					break;
			}
			
			
		}
		
	}


	void remotePlayAniIdle(int id){
		// Each handler ignores ids meant for other shooters and stops the current clip before
		// playing the new one.
		if(id!=shooterID)
			return;
		
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = clipIdle;
		GetComponent<Animation>().Play();
	}

	void remotePlayAniForward(int id){
		if(id!=shooterID)
			return;

		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = clipForward;
		GetComponent<Animation>().Play();
	}
	
	void remotePlayAniStop(int id){
		if(id!=shooterID)
			return;
		
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = clipStop;
		GetComponent<Animation>().Play();
	}
	void remotePlayAniMax(int id){
		if(id!=shooterID)
			return;
		
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = clipMaxPower;
		GetComponent<Animation>().Play();
	}
	
	void remotePlayAniLaunch(int id){
		if(id!=shooterID)
			return;
		
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = clipLaunch;
		GetComponent<Animation>().Play();
	}
	
	void Update(){
		// During Launch the crewman holds its last heading. With no target it returns to the
		// rotation read in Start.
		if(tTarget!=null && catapult.catMode!=SimCatapult.CatMode.Launch){
			//look toward target
			t.LookAt(tTarget);
		}else if(tTarget==null){
			t.localEulerAngles = orgLocalEulerAngles;
		}
		
	}
	
	void AircraftEnter(Transform tAircraft){
		// A Player aircraft takes the target even when one is held. An aircraft tagged Aircraft
		// takes it only when none is held.
		if(tAircraft.tag=="Player" || (tAircraft.tag=="Aircraft" && tTarget==null)){
			tTarget = tAircraft;
			
			GetComponent<Animation>().clip = clipForward;
			GetComponent<Animation>().Play();
		}
	}
	
	void AircraftExit(Transform tAircraft){
		// Matches by name, not by reference, so another object with the same name also clears the
		// target.
		if(tTarget!=null && tAircraft.name == tTarget.name){
			GetComponent<Animation>().clip = clipIdle;
			GetComponent<Animation>().Play();
			tTarget = null;
		}
	}
	
}
