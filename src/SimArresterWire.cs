/*
 * Models an arresting wire. A PlayerHook-tagged collider that carries a SimArresterHook stores the
 * hook and its aircraft and marks that hook as holding this wire. Each physics step then pulls on
 * the hook top in proportion to the wire length. Each frame, the two line renderers run from the
 * anchors to the hook top, or span the anchors when the wire is free.
 */
using UnityEngine;

public class SimArresterWire : MonoBehaviour {

	public Transform tAircraft;
	public Rigidbody rigAircraft;
	public Rigidbody rigBoat;
	public float wireLen;
	public float wireMinLen = 5;
	private float wireMaxLen = 50;
	private float wireStrenFactor = 250;
	private Transform t;
	private Transform tHookTop;
	private Transform tHook;

	private Transform tLooker;

	public Transform tLeftMail;
	public Transform tRightNail;
	public LineRenderer wireRenderer1;
	public LineRenderer wireRenderer2;
	// Use this for initialization
	void Start () {

		t = transform;

		tLooker = new GameObject ().transform;
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (tAircraft) {
			//AddForce To Hook
			wireLen = Vector3.Distance(tAircraft.position,t.position);
			// Beyond 50 units the wire lets go of the aircraft and frees the hook for another wire.
			if(wireLen>wireMaxLen){
				tAircraft = null; tHook.GetComponent<SimArresterHook>().caughtWire = null;
				return;
			}

			tLooker.LookAt(tAircraft);

			// Up to 5 units of length no force is applied.
			if(wireLen >wireMinLen ){
				if(rigBoat){//Wire stretched
					// The force pulls the aircraft toward the ship's velocity: at 60 versus 10
					// along one axis and length 20, it is (10 - 60) * 250 * 20 = -250000.
					rigAircraft.AddForceAtPosition((rigBoat.velocity - rigAircraft.velocity)*wireStrenFactor * wireLen,tHookTop.position);

				}else{
					// Without a ship Rigidbody, the aircraft's own velocity is opposed.
					rigAircraft.AddForceAtPosition(-rigAircraft.velocity*wireStrenFactor * wireLen,tHookTop.position);
				}
			}

		}
	}

	void Update(){
		if (tAircraft) { //connected
			if(tHookTop){
				wireRenderer1.SetPosition(0,tLeftMail.position);
				wireRenderer1.SetPosition(1,tHookTop.position);				

				wireRenderer2.SetPosition(0,tRightNail.position);
				wireRenderer2.SetPosition(1,tHookTop.position);

			}
		}else{

			// When free, both renderers span the two anchors, in opposite directions.
			wireRenderer1.SetPosition(0,tLeftMail.position);
			wireRenderer1.SetPosition(1,tRightNail.position);

			wireRenderer2.SetPosition(0,tRightNail.position);
			wireRenderer2.SetPosition(1,tLeftMail.position);

		}
	}

	void OnTriggerEnter(Collider other){
		//hook needs to be down
		if (other.tag == "PlayerHook") {
			if (GetComponent<AudioSource> ()) {
				GetComponent<AudioSource> ().Play ();
			}
			SimArresterHook hook = other.GetComponent<SimArresterHook> ();
			if (hook) {
				tHook = other.transform;
				tHookTop = hook.tHookTop;
				hook.caughtWire = t;
				rigAircraft = hook.aircraftRig; //listen to it
				tAircraft = rigAircraft.transform; //looker
			}
		}
	}

	void ReleaseNow(){
		if (tAircraft) {
			tAircraft = null;
		}	
		if(tHook){
			tHook = null;
		}
		if(tHookTop){
			tHookTop = null;
		}
		if(rigAircraft){
			rigAircraft = null;
		}
	}
}
