using UnityEngine;

public class LerpToPosition : MonoBehaviour {
	
	public Transform tTarget;
	
	Transform t;
	float lerpSpeed = 2;
	
	// Use this for initialization
	void Start () {
		t = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame closes deltaTime x 2 of the remaining gap, e.g. 4% at 50 fps, so it eases in
		// without overshoot.
		t.localPosition = Vector3.Lerp(t.localPosition,tTarget.localPosition,Time.deltaTime * lerpSpeed);
	}
}
