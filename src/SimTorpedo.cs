/*
 * Simulates a dropped torpedo that falls under physics and then runs along the surface once it
 * hits water. Before water contact, FixedUpdate only copies the rigidbody's speed and keeps
 * simBomb disarmed. Fire sets act, and entering a trigger on layer 4 then starts the run. The run
 * spawns a splash and arms simBomb with the trail after 1 s. It switches FixedUpdate to a
 * kinematic, level run pinned to sea-level height, and destroys the object after engineDuration_s.
 */
using UnityEngine;

public class SimTorpedo : MonoBehaviour {
	public SimBomb simBomb;
	
	public float maxForwardSpeed_ms = 22;
	public float ASL;
	
	public float forwardSpeed_ms;
	public float engineDuration_s = 100;
	
	public GameObject waterTrail;
	public GameObject waterImpactSplash;

	public bool act;
	
	private Transform tSeaLevel;
	private Transform t;
	
	private bool submergeMode;
	
	// Use this for initialization
	void Start () {
		
		waterTrail.SetActive(false);
		
		t = transform;
		
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		
	}
	
	void Fire(){
		
		act = true;
		
	}
	
	void FixedUpdate () {
		
		if (!act) return;
		
		if (submergeMode){
			
			
			GetComponent<Rigidbody>().isKinematic = true;
			t.eulerAngles = new Vector3(0, t.eulerAngles.y, 0);
			
			// Using deltaTime as the lerp factor eases speed toward the maximum: entering at 10
			// m/s with a 0.02 s step gives 10 + 12 × 0.02 = 10.24 m/s.
			forwardSpeed_ms = Mathf.Lerp(forwardSpeed_ms, maxForwardSpeed_ms, Time.deltaTime);
			t.Translate(Vector3.forward * forwardSpeed_ms * Time.deltaTime);
			
			t.position = new Vector3(t.position.x, tSeaLevel.position.y, t.position.z);
			
		
		} else{
			
			forwardSpeed_ms = GetComponent<Rigidbody>().velocity.magnitude;
			
			simBomb.isArmed = false;
		
		}

	}
	
	void OnTriggerEnter(Collider other){
		// Requiring act keeps a torpedo that was never fired from reacting to water.
		if (other.gameObject.layer == 4 && act){
			GameObject go = (GameObject)Instantiate(waterImpactSplash, this.transform.position, Quaternion.identity);
			go.transform.parent = transform;
			
			Invoke("TurnOnWaterTrail", 1);
			Invoke("DestroyTorpedo", engineDuration_s);
			
			GetComponent<AudioSource>().Stop();
			
			submergeMode = true;
			
		}
		
	}
	
	void DestroyTorpedo(){
		Destroy(gameObject);
	}
	
	void TurnOnWaterTrail(){
		simBomb.isArmed = true;
		waterTrail.SetActive(true);
	}
	
}
