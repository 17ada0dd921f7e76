/*
 * Detaches a piece of an aircraft when its partial health falls below maxBreakDamage percent, or
 * on an Explode or remote break message. BreakAway notifies the damaged owner, sends non-explosive
 * breaks through the sync component on mainRigid, and reparents or hides the listed objects. It
 * breaks child parts recursively and turns the piece into its own 200-mass rigidbody carrying the
 * aircraft's velocity. A second later SlowBreakFree unparents the piece, and it is destroyed after
 * 60 s or when it hits something on layer 4.
 */
using UnityEngine;
using ForSOLVENOR;

public class PartBreakableController : MonoBehaviour
{
	PartialDamageController damageController;
	public static float maxBreakDamage = 55f;
	public bool willReportCrashWhenBreak;
	public bool isBroken;
	public bool isBreakWhenOnlyExplode;
	public GameObject[] targetGameObjects;
	public GameObject[] targetToDestroyGameObjects;
	public PartBreakableController[] childParts;
	Rigidbody mainRigid;
	
	void Start ()
	{
		damageController = GetComponent<PartialDamageController> ();
	}
	
	void SetRigidbodyRef (Rigidbody rig)
	{
		mainRigid = rig;
	}
	
	void Damage (Vector2 vDamage)
	{
		if (damageController.simDamage) {

			float myHealthPercentage = damageController.myHealthPercentage;

			// isBroken makes damage break the part only once; for example, health 54 is below 55
			// and breaks it.
			if (myHealthPercentage < maxBreakDamage && !isBroken) {
				isBroken = true;
				BreakAway (false);
			}
		}
	}
	
	void REMOTE_BreakAway (string partName)
	{		
		if (partName == transform.name) {	
			BreakAway (false);
		}
	}
	
	void BreakAway (bool isExplode)
	{
		// Parts flagged isBreakWhenOnlyExplode ignore damage and remote breaks, and come off only
		// through Explode.
		if (isBreakWhenOnlyExplode && !isExplode) {
			return;
		}
		if (damageController.simDamage && !isExplode) {
			if (willReportCrashWhenBreak) {
				damageController.simDamage.BroadcastMessage ("CrashReport");
				damageController.simDamage.BroadcastMessage ("JettisonNow", SendMessageOptions.DontRequireReceiver);
			}

			// mainRigid must already be set through SetRigidbodyRef. The part name sent here is
			// what REMOTE_BreakAway compares against transform.name.
			mainRigid.GetComponent<StateSyncNET> ().BreakAway (transform.name);
		}

		if (willReportCrashWhenBreak && mainRigid) {
			mainRigid.BroadcastMessage ("JettisonNow", SendMessageOptions.DontRequireReceiver);
		}

		if (damageController.simDamage) {
			damageController.simDamage.BroadcastMessage ("TurnOffFakeShadow", SendMessageOptions.DontRequireReceiver);
			damageController.simDamage.BroadcastMessage ("PlayBigDamageSound", SendMessageOptions.DontRequireReceiver);
		}
		// redefine child
		foreach (GameObject item in targetGameObjects) {
			item.transform.parent = transform;
		}
		
		foreach (GameObject item in targetToDestroyGameObjects) {
			if (item) {
				item.SetActive (false);
			}
		}
		
		foreach (PartBreakableController item in childParts) {
			if (item) {
				// Child parts break the same way, with the same isExplode flag.
				item.BreakAway (isExplode);
			}
		}
		
		if (gameObject) {
			gameObject.layer = 25;
			// After this rename, later REMOTE_BreakAway calls carrying the old name no longer
			// match this piece.
			gameObject.name = gameObject.name + "_downed_part";
			gameObject.GetComponent<Collider>().enabled = false;
			if (mainRigid) {
				// Runs while this piece's collider is off, so the aircraft's recomputed centre of
				// mass leaves the piece out.
				mainRigid.ResetCenterOfMass ();
			}
			if (gameObject.GetComponent<Rigidbody>() == null) {
				Rigidbody mass = gameObject.AddComponent<Rigidbody> ();
				if (mass) {
					mass.mass = 200;
					if (mainRigid) {
						mass.velocity = mainRigid.velocity;
					}
					mass.drag = Random.Range (0.01f, 0.03f);
				}
			}
			gameObject.GetComponent<Collider>().enabled = true;
		}
		if (gameObject) {
			gameObject.AddComponent<TimedDestroy> ().ApplyTime(60f);
		}
		Invoke ("SlowBreakFree", 1f);
	}
	
	void SlowBreakFree ()
	{
		if (transform) {
			transform.parent = null;
		}
	}
	
	void Explode ()
	{
		BreakAway (true);
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (collision.contacts.Length > 0 && collision.contacts [0].otherCollider.gameObject.layer == 4 && gameObject) {
			Destroy (gameObject);
		}
	}
}
