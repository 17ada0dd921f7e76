/*
 * Handles damage to one control surface of an aircraft airfoil. Once health drops below 85
 * percent, the damage happens a single time. The airfoil's flap and control effect are zeroed, the
 * event is passed to the network state sync, and after a short delay the surface is hidden and a
 * loose copy flies off. Remote clients reach the same visual through REMOTE_ControlSurfaceDestroy.
 * RePair undoes all of it.
 */
using UnityEngine;
using System.Collections;

public class AirfoilDamageController : MonoBehaviour {
	PartialDamageController damageController;
	public GameObject damageSmokePrefab;
	GameObject smoke;

	Rigidbody mainRigid;
	StateSyncNET stateSync;

	public SimAirfoil targetAirfoil;
	public GameObject controlSurfacePivot;
	float originalWingArea;

	StatTextManager statsText;

	bool controlDamaged = false;
	static float control_surface_damage_health_percentThreshold = 85f;

	/// <summary>
	/// SetRigidbodyRef supplies the aircraft body, whose velocity the broken piece inherits, and
	/// the StateSyncNET on it that Damage notifies.
	/// </summary>
	void SetRigidbodyRef(Rigidbody rig){
		mainRigid = rig;
		stateSync = mainRigid.GetComponent<StateSyncNET> ();
	}

	void Start () {
		statsText = FindObjectOfType<StatTextManager> ();

		damageController = GetComponent<PartialDamageController>();

		if (targetAirfoil) {
			// The starting wing area is saved so RePair can restore it.
			originalWingArea = targetAirfoil.wingArea;
		}

	}
	
	
	void Damage(Vector2 vDamage){


		// The damage vector is not read. Only the health percentage, an assigned airfoil and the
		// controlDamaged latch decide whether this fires, so repeated hits trigger it once until
		// RePair.
		if (targetAirfoil && damageController.myHealthPercentage < control_surface_damage_health_percentThreshold && !controlDamaged){
			controlDamaged = true;

			if (statsText){
				statsText.AddText("Control surface damaged");
			}
			stateSync.ControlSurfaceDestroy(transform.name);

			BroadcastMessage("ControlSurfaceDestroy", controlSurfacePivot);

			// Setting these to zero removes the surface's effect until RePair sets them back to 1.
			targetAirfoil.flaps_damage = 0f;
			targetAirfoil.control_damage = 0f;
		}
	}
	void RePair(){
		controlDamaged = false;

		if (targetAirfoil) {
			targetAirfoil.flaps_damage = 1f;
			targetAirfoil.control_damage = 1f;
			targetAirfoil.wingArea = originalWingArea;

		}

		if (controlSurfacePivot) {
			controlSurfacePivot.SetActive(true);
		}

		if (smoke) {
			Destroy(smoke);
		}

	}

	void REMOTE_ControlSurfaceDestroy(string partName){
		// Only the part whose object name matches responds, because names identify surfaces across
		// the network.
		if (partName == transform.name){
			BroadcastMessage("ControlSurfaceDestroy", controlSurfacePivot);
		}
	}

	IEnumerator ControlSurfaceDestroy(GameObject controlGO){
		// Each surface waits a random 0.1 to 2 s before it breaks.
		yield return new WaitForSeconds(Random.Range(0.1f, 2f));

		if (controlGO) {
			controlGO.SetActive(false);
			
			// The clone is made from an already hidden object, so it starts inactive and is only
			// shown after setup. Because it has no parent, setting localScale to the original's
			// lossyScale keeps its world size.
			GameObject wing = (GameObject)Instantiate(controlGO, controlGO.transform.position, controlGO.transform.rotation);
			wing.transform.localScale = controlGO.transform.lossyScale;
			
			if (mainRigid) {
				Utils.PartBreakOff(wing, 50f, mainRigid.velocity);
			}
			else {
				Utils.PartBreakOff(wing, 50f, Vector3.zero);
			}
			
			wing.SetActive(true);

			// Smoke needs a parent to attach to. Scaling its local position by 0.1 moves it toward
			// the parent's origin, so (10, 0, 2) becomes (1, 0, 0.2).
			if (damageSmokePrefab != null && transform.parent != null){
				smoke = (GameObject) Instantiate(damageSmokePrefab, controlGO.transform.position, controlGO.transform.rotation);
				smoke.transform.parent = transform.parent;
				smoke.transform.position = controlGO.transform.position;
				smoke.transform.localPosition = 0.1f*smoke.transform.localPosition;
				smoke.transform.localEulerAngles = controlGO.transform.localEulerAngles;
			}
			
		}
	}
}
