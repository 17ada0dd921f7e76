/*
 * Checks every 5 seconds, starting 5 s after Start, and destroys the object once it has no
 * children.
 */
using UnityEngine;

public class AutoDestroyWhenEmpty : MonoBehaviour {
	void Start () {
		InvokeRepeating("SlowUpdate", 5, 5);
	}
	
	void SlowUpdate(){
		if (transform.childCount == 0) {
			Destroy (gameObject);
		}
	}
}
