/*
 * Shows the tracer object when a SetTracer message arrives.
 */
using UnityEngine;

public class SimBulletTracerController : MonoBehaviour {

	public GameObject goTracer;
	
	void SetTracer(){
		goTracer.SetActive(true);
	}
}
