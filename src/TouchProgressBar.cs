/*
 * Moves this object along its local x axis in proportion to a value clamped between minVal and
 * maxVal.
 */
using UnityEngine;

public class TouchProgressBar : MonoBehaviour {
	
	public float val;
	public float maxVal = 1.0f;
	public float minVal = -1.0f;
	
	public float travelWidth = 9.18f;
	
	private float barPos;
	
	private Vector3 orgPos;
	
	void Start () {
		
		orgPos = transform.localPosition;
		
	}
	
	void Update () {
		
		val = Mathf.Max(Mathf.Min(val, maxVal), minVal);
		// With the defaults -1 to 1, a value of 0 gives 0.5, which moves the bar 4.59 units right
		// of its starting position.
		barPos = (val - minVal) / (maxVal - minVal);
		transform.localPosition = new Vector3(orgPos.x + (barPos * travelWidth), orgPos.y, orgPos.z);
	}
}
