/*
 * Flips its state when a TouchTap message carries this object's name, and each frame shows or
 * hides its renderer to match.
 */
using UnityEngine;

public class TouchCheckBox : MonoBehaviour {
	
	public bool state;
	
	//------------------------------------
	void TouchTap (string source) {
		if (source == gameObject.name) {
			state = !state;
		}
	}
	//------------------------------------
	void Update () {
		GetComponent<Renderer>().enabled = state;
	}
	//------------------------------------
}
