/*
 * Drives a tailhook. While the controller reports the hook up, it releases any caught wire, levels
 * the hook and disables its collider. While the hook is down, the collider is enabled only until a
 * wire is caught. A caught wire pitches the hook toward it through a helper transform created two
 * seconds after start.
 */
using UnityEngine;

public class SimArresterHook : MonoBehaviour {

	public Rigidbody aircraftRig;
	public Transform caughtWire;
	public Transform tHookTop;//for wire caught trigger
	public SimAircraftHookControl hookController;

	private Transform t;
	private Transform tRef;
	// Use this for initialization
	void Start () {
		t = transform;
		Invoke ("SlowStart", 2.0f);
	}
	
	void SlowStart(){
		t = transform;
		tRef = new GameObject ().transform;
		tRef.parent = t.parent;
		tRef.localPosition = Vector3.zero;
		tRef.localEulerAngles = Vector3.zero;
		tRef.name = "tHookLook";
	}

	// Update is called once per frame
	void Update () {
		if (!hookController.hookDown) {
			if(caughtWire!=null){
				// ReleaseNow makes the wire drop its aircraft, hook and Rigidbody references.
				caughtWire.BroadcastMessage("ReleaseNow");
				caughtWire =null;
			}
			t.localEulerAngles = Vector3.zero;
			GetComponent<Collider>().enabled=false;
		}else{
			if(caughtWire){
				GetComponent<Collider>().enabled=false;
			}else{
				GetComponent<Collider>().enabled=true;
			}
		}

		if (caughtWire) {
			//look at it
			tRef.LookAt(caughtWire);
			t.localEulerAngles = new Vector3(tRef.localEulerAngles.x,0,0);//x for pitch

		}
	}
	

}
