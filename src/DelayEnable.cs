/*
 * Activates the target object delayTime seconds after Start.
 */
using UnityEngine;

public class DelayEnable : MonoBehaviour {
	public GameObject targetGO;
	public float delayTime = 5f;
	// Use this for initialization
	void Start () {
		Invoke("SlowStart",delayTime);
	}
	void SlowStart(){
		targetGO.SetActive(true);
	}
}
