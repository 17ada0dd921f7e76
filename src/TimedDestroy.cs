/*
 * Destroys its object after a timeout, using the Photon network destroy when the object has a
 * PhotonView and a local destroy when it does not.
 */
using UnityEngine;

public class TimedDestroy : MonoBehaviour {
	
	public float timeOut = 30.0f;
	public bool detachChildren;
	
	void Awake () {
		// The timer starts in Awake with the timeOut value set at that moment.
		Invoke("DestroyNow", timeOut);
	}
	
	/// <summary>
	/// Cancels any pending destroy and starts a new countdown of the given length.
	/// </summary>
	public void ApplyTime (float time) {
		if (IsInvoking("DestroyNow")) {
			CancelInvoke("DestroyNow");
		}
		
		timeOut = time;
		Invoke("DestroyNow", timeOut);
	}
	
	void DestroyNow () {
		
		if (detachChildren) {
			// Detaching first lets the children outlive this object.
			transform.DetachChildren();
		}
		
		PhotonView photonView = gameObject.GetComponent<PhotonView>();
		
		if (photonView) {
			Debug.Log("Timed Destroy :" + gameObject.name);
			PhotonNetwork.Destroy(gameObject);
		} else {
			Debug.Log("Timed Destroy :" + gameObject.name);
			Destroy(gameObject);
		}
		
	}
	
}
