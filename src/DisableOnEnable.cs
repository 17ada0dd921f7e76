/*
 * Deactivates every target whenever this object is enabled and, if isReEnableWhenDisable is set,
 * reactivates them all when it is disabled.
 */
using UnityEngine;


public class DisableOnEnable : MonoBehaviour {
	public GameObject[] targets;
	public bool isReEnableWhenDisable = false;
	
	void OnEnable () {
		foreach(GameObject target in targets){
			target.SetActive(false);
		}
	}
	void OnDisable () {
		if(isReEnableWhenDisable){
			foreach(GameObject target in targets){
				target.SetActive(true);
			}
		}
	}
}
