using UnityEngine;

public class LookAtTargetOnStart : MonoBehaviour {

	public Transform tTarget;
	
	// Use this for initialization
	void Awake () {
		transform.LookAt(tTarget);
	}
	
	// Use this for initialization
	void Start () {

		transform.LookAt(tTarget);
		// Re-aims every 0.25 s, but only for the first 5 s.
		InvokeRepeating("SlowUpdate", 0, 0.25f);
		Invoke("Stop", 5);
	}
	
	void SlowUpdate () {
		transform.LookAt(tTarget);
	}
	
	void Stop () {
		CancelInvoke("SlowUpdate");
	}
	
}
