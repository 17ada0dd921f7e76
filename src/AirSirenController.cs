/*
 * Plays a looping siren whose volume and pitch follow the speed of a linked rigidbody, fading in
 * from silence each time the component is enabled.
 */
using UnityEngine;

public class AirSirenController : MonoBehaviour {
	
	public Rigidbody rigVehicle;
	private float rampup_vol;
	public float volumeFactor = 0.01f;
	// Use this for initialization
	void Start () {
		GetComponent<AudioSource>().loop = true;
	}
	
	void OnEnable(){
		GetComponent<AudioSource>().Play();
		rampup_vol = 0;
	}
	void OnDisable(){
		GetComponent<AudioSource>().Stop();
	}
	
	
	// Update is called once per frame
	void Update () {
		// Each frame covers deltaTime*2 of the remaining gap to 1, so at 60 fps it goes 0, about
		// 0.033, 0.066 and so on; it nears full within a couple of seconds, and OnEnable restarts
		// it at 0.
		rampup_vol = Mathf.Lerp(rampup_vol, 1.0f, Time.deltaTime*2.0f);
		GetComponent<AudioSource>().volume = rigVehicle.velocity.magnitude*0.015f*rampup_vol;
		// Pitch is capped at 1.25, while volume has no cap in this code.
		GetComponent<AudioSource>().pitch = Mathf.Min(rigVehicle.velocity.magnitude*volumeFactor*rampup_vol, 1.25f);
	}
}
