/*
 * A horizontal slider built on a TouchReceiver. Update reads the receiver's x output as a value
 * from 0 to 1, and setValue places the knob for a given value and then updates the receiver's
 * output so the two stay consistent.
 */
using UnityEngine;

public class TouchSlideBar : MonoBehaviour {
	
	public TouchReceiver touchSlideBar;
	
	public float val = 0.5f;
	private float minVal = 0.0f;
	private float maxVal = 1.0f;
	
	//------------------------------------
	public void setValue (float newVal) {
		// For example, 0.75 gives 0.25; with the default limits of ±0.25 the knob goes 0.125 right
		// of orgPos.
		float nextPos = (( (newVal - minVal) / (maxVal - minVal)) - 0.5f);
		float pos = (nextPos * Mathf.Abs(touchSlideBar.travelLimitMax.x - touchSlideBar.travelLimitMin.x)) + touchSlideBar.orgPos.x;
		
		transform.localPosition = new Vector3 (pos, transform.localPosition.y, transform.localPosition.z);
		
		// Without updating the output here, the next Update would recompute val from the old
		// output and undo this call.
		touchSlideBar.calcOutput();
		
		val = newVal;
	}
	//------------------------------------
	void Update () {
		
		// Maps output from -0.5..0.5 to minVal..maxVal; an output of 0 gives 0.5.
		val = (touchSlideBar.output.x + 0.5f) * (maxVal - minVal) + minVal;

	}
	//------------------------------------
}
