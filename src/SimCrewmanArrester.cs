/*
 * Animates a deck crewman for landing aircraft. AircraftEnter takes the first aircraft as tTarget.
 * Once a second, SlowUpdate checks the arrester wires for a caught aircraft, swaps clips as a wire
 * catches and releases it, and swaps again when the target comes within 50 units. Update keeps the
 * crewman facing the target.
 */
using UnityEngine;

public class SimCrewmanArrester : MonoBehaviour {

	public SimArresterWire[] wires;
	
	public AnimationClip clipForward;
	public AnimationClip clipStop;
	public AnimationClip clipLeft;
	public AnimationClip clipIdle;
	
	public Transform tTarget;
	SimArresterWire caughtWire;
	Transform t;
	
	Vector3 orgLocalEulerAngles;
	
	void Start(){
		t = transform;
		orgLocalEulerAngles = t.localEulerAngles;
		InvokeRepeating("SlowUpdate", 1, 1);
	}
	
	void SlowUpdate(){
		if(tTarget==null){
			// If several wires hold aircraft, the last one in the array becomes the target.
			foreach(SimArresterWire wire in wires){
				if(wire.tAircraft!=null){
					
					caughtWire = wire;
					tTarget = wire.tAircraft;
					GetComponent<Animation>().clip = clipStop;
					GetComponent<Animation>().Play();
				}
			}
			
		}else{
			if(caughtWire!=null && caughtWire.tAircraft==null){
				caughtWire = null;
				GetComponent<Animation>().clip = clipForward;
				GetComponent<Animation>().Play();
			}
			
			float dist = Vector3.Distance(t.position, tTarget.position);
			// The clip-name check stops the left clip from restarting every second while the
			// target stays within 50 units.
			if(dist<50 && GetComponent<Animation>().clip.name!=clipLeft.name){
				GetComponent<Animation>().clip = clipLeft;
				GetComponent<Animation>().Play();
			}
		}
	}
	
	void Update(){
		if(tTarget){
			t.LookAt(tTarget);
		}
	}
	
	void AircraftEnter(Transform tAircraft){
		if(tTarget!=null)
			return;
			
		tTarget = tAircraft;
		
		GetComponent<Animation>().clip = clipForward;
		GetComponent<Animation>().Play();
	}
	
	void AircraftExit(Transform tAircraft){	
		if(tTarget==null)
			return;
		
		if(tAircraft.name == tTarget.name){
			tTarget = null;
			caughtWire = null;
			t.localEulerAngles = orgLocalEulerAngles;
			GetComponent<Animation>().clip = clipIdle;
			GetComponent<Animation>().Play();
		}
	}
	
}
