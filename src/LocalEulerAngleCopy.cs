using UnityEngine;

public class LocalEulerAngleCopy : MonoBehaviour {
	public Transform tSource;
	public Transform tDest;
	
	// Update is called once per frame
	void Update () {
		// Copies local rotation only. If the parents differ, the world orientations differ.
		tDest.localEulerAngles = tSource.localEulerAngles;
	}
}
