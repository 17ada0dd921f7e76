/*
 * Deactivates this object once, in Awake if useAwake is set and otherwise in Start, and leaves an
 * object that is already inactive alone.
 */
using UnityEngine;

public class DisableOnStart : MonoBehaviour {
	public bool useAwake = false;

	void Awake () {
		if(gameObject.activeSelf==false){
			return;
		}
		if(useAwake==true){
			gameObject.SetActive(false);
		}
		
	}

	// Use this for initialization
	void Start () {
		if(gameObject.activeSelf==false){
			return;
		}
		if(useAwake==false){
			gameObject.SetActive(false);
		}
	}
}
