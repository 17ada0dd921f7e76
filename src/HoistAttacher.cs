/*
 * Attaches cargo to a hoist with a spring joint and releases it at a drop-off zone. The status
 * runs Released, then Attached, then Waiting, then Released again. Waiting blocks both reattaching
 * and a second release until the cooldown ends.
 */
using UnityEngine;
using System.Collections;

public class HoistAttacher : MonoBehaviour {
	
	public GameObject goCargo;	
	public enum HoistStatus {Released, Attached, Waiting};
	
	public HoistStatus hoistStatus;
	public string Hoist_tag = "Hoist";
	public string Dropoff_name = "DropOffZone";
	private Transform tGoCargo;
	private Transform tHoist;
	
	public LineRenderer lineRenderer;
	private int releaseDelay = 3;
	
	public float slingLength = 5;
	public Vector3 slingAnchor = Vector3.zero;
	public bool isMaster = true;
	
	private SpringJoint joint;
	private float spring = 10000000f;
	
	void Start () {
		tGoCargo = goCargo.transform;
	}
	
	void OnTriggerEnter (Collider other) {
	
		// Only a Hoist-tagged collider attaches, and only while Released. The joint connects to
		// the Rigidbody on the hoist collider's parent, not on the collider itself.
		if (other.tag == Hoist_tag && hoistStatus == HoistStatus.Released) {
			
			tHoist = other.transform;

			joint = goCargo.AddComponent< SpringJoint >();
			joint.anchor = slingAnchor;
			joint.maxDistance = slingLength;
			joint.spring = spring;
			joint.connectedBody = tHoist.parent.GetComponent < Rigidbody >();
			
			hoistStatus = HoistStatus.Attached;
			if (isMaster) SendMessageUpwards("HoistAttached");
		}
		
		// Only the master instance triggers the release. It is broadcast so that every
		// HoistAttacher below this object runs it.
		if (other.name == Dropoff_name && hoistStatus == HoistStatus.Attached && tHoist != null && isMaster) {
			Debug.Log ("Hoist release: " + Time.time);
			BroadcastMessage("ReleaseHoist");
			
		}
	}
	
	
	IEnumerator ReleaseHoist () {
		
		hoistStatus = HoistStatus.Waiting;
		
		// With releaseDelay 3, "Load release in: 3", then 2, then 1 are shown one second apart
		// before the joint is removed.
		for (int i=releaseDelay; i>0; i--) {
			if (isMaster) SendMessageUpwards("showText", "Load release in: " + i);
			
			yield return new WaitForSeconds(1);
		}
		
		Destroy(joint);	
		tHoist = null;
		
		if (isMaster) SendMessageUpwards("HoistReleased");
		// A 30-second cooldown after release before the cargo can be picked up again.
		yield return new WaitForSeconds(30);
		
		hoistStatus = HoistStatus.Released;
		
	}
	
	void Update () {
		// The sling line is drawn from cargo to hoist only while a hoist is attached.
		if (tHoist) {
			lineRenderer.enabled = true;
			lineRenderer.SetPosition(0, tGoCargo.position);			
			lineRenderer.SetPosition(1, tHoist.position);	
		} else {
			lineRenderer.enabled = false;	
		}
	}
}
