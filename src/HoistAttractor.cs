using UnityEngine;

public class HoistAttractor : MonoBehaviour {
	
	public Transform tTarget;
	private Transform tLooker;
	
	
	public Transform tHook;
	
	public float force = 1000;
	
	
	
	// Use this for initialization
	void Start () {
		// Not parented yet; once a hook is inside the trigger it sits on the hook's position.
		tLooker = new GameObject().transform;
	}
	
	void OnTriggerStay (Collider other) {
		if (other.gameObject.tag == "Hoist") {
			tHook = other.transform;
			tLooker.parent = tHook;
			tLooker.localPosition = Vector3.zero;
		}
	}
	
	void OnTriggerExit (Collider other) {
		// Any collider leaving clears the hook, not only a hoist.
		tHook = null;	
	}
	
	void FixedUpdate () {
		if (tHook && tTarget) {
			tLooker.LookAt(tTarget.position);
			// Pushes the hook toward the target once per physics step.
			tHook.GetComponent < Rigidbody >().AddForce(tLooker.forward * force);
		}
	}
}
