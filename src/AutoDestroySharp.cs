using UnityEngine;

public class AutoDestroySharp : MonoBehaviour {
	public float time ;
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		// Destroyed on the first frame after time drops below zero; a negative start destroys at
		// once.
		if (time < 0) {
			Destroy(gameObject);
		}
	}
}
