/*
 * Activates target while this renderer is visible and deactivates it otherwise.
 */
using UnityEngine;

public class EnableWhenVisible : MonoBehaviour {

	public GameObject target;
	
	void OnBecameVisible() {
		target.SetActive(true);
	}
	void OnBecameInvisible() {
		target.SetActive(false);
	}
}
