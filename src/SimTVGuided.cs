/*
 * Steers a TV-guided weapon at a point picked by the targeting pod. SimTV_TGP registers as
 * controller, and SetTGPTarget is accepted only after Fire and only while no target is held. Each
 * physics step above minSpeed eases the rotation toward the target and turns the velocity to the
 * new heading. On destroy it re-enables the pod's camera and removes the marker object the pod
 * created.
 */
using UnityEngine;

public class SimTVGuided : MonoBehaviour {
	public float minSpeed = 50.0f;
	private float manuFactor = 4.0f;
	public Camera guideCamera;
	public GameObject goTGP;
	public Transform tTarget;
	public Transform t;
	public bool isFired;
	
	private Transform tLooker;
	
	void Start () 
	{
		t = transform;
		tLooker = new GameObject().transform;
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
	}
	
	void ActivateGuide()
	{
		if ( guideCamera ) guideCamera.enabled = true;
	}
	
	void DeActivateGuide()
	{
		if ( guideCamera ) guideCamera.enabled = false;
	}
	
	void OnDestroy()
	{
		if ( goTGP ) goTGP.BroadcastMessage("ActivateCamera", SendMessageOptions.DontRequireReceiver);
		
		// The target is the empty marker that SimTV_TGP.Trigger creates, so it is removed with the
		// weapon.
		if (tTarget) Destroy(tTarget.gameObject);
	}
	
	void SetTGPController(GameObject tgp)
	{
		goTGP = tgp;
	}
	
	void SetTGPTarget(Transform target)
	{
		if (isFired && tTarget == null)
		{
			tTarget = target;
		}
	}
	
	void FixedUpdate()
	{
		if (tTarget != null) 
		{
			if( GetComponent<Rigidbody>().velocity.magnitude > minSpeed )
			{
				tLooker.LookAt(tTarget);
				// Each axis moves a Time.deltaTime × 4 share of the remaining angle per step.
				float newPitch = Mathf.LerpAngle(t.eulerAngles.x, tLooker.eulerAngles.x, Time.deltaTime * manuFactor);
				float newYaw = Mathf.LerpAngle(t.eulerAngles.y, tLooker.eulerAngles.y, Time.deltaTime * manuFactor);
				float newRoll = Mathf.LerpAngle(t.eulerAngles.z, tLooker.eulerAngles.z, Time.deltaTime * manuFactor);
				t.eulerAngles = new Vector3(newPitch, newYaw, newRoll);
				// Keeps the speed and changes only the direction, so the weapon turns without
				// gaining or losing energy.
				GetComponent<Rigidbody>().velocity = t.forward * GetComponent<Rigidbody>().velocity.magnitude;
			}
		}
	}
	
	void Fire()
	{
		isFired = true;
	}
}
