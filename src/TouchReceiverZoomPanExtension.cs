/*
 * Turns a TouchReceiver panel's output and TouchInput's touch count into pan and pinch-zoom
 * values. With one finger, the pan is the change in panel output since the last physics step. With
 * two fingers, the zoom is the change in pointer distance converted to inches.
 */
using UnityEngine;

public class TouchReceiverZoomPanExtension : MonoBehaviour {
	
	public TouchInput touchInput;
	public TouchReceiver touchPanel;
	
	public float panX;
	public float panY;
	
	private float prevX;
	private float prevY;
	private float X;
	private float Y;
	
	public float zoom_mag;
	private float prevDistance;
	
	private bool useMouse = false;
	private float panSense = 50.0f;
	private float zoomSense = 2.0f;
	
	private bool firstTime = true;
	
	//--------------------------------------
	void Start () {
		
	}
	//--------------------------------------
	void FixedUpdate () {
		
		// While the input object is inactive, the previous values follow the current ones, so no
		// pan jump builds up.
		if (!touchInput.gameObject.activeSelf) {
			prevX = X;
			prevY = Y;
		}
		
		if (touchPanel.output.magnitude > 0.0f) {
			
			if (touchInput.touchCount == 1) {
				X = touchPanel.output.x;
				Y = touchPanel.output.y;
				
				// Setting this means the next two-finger step takes a fresh baseline distance.
				firstTime = true;
				
				// For example, output x moving from 0.10 to 0.12 gives panX = 0.02 * 50 = 1.
				panX = (X - prevX) * panSense;
				panY = (Y - prevY) * panSense;
				
				prevX = X;
				prevY = Y;
				
				zoom_mag = 0;
				
			} else if (touchInput.touchCount == 2) {
				
				// The screen distance between the two pointers, doubled by zoomSense.
				float distance = Vector2.Distance(touchInput.touchPoints[0].pos2, touchInput.touchPoints[1].pos2) * zoomSense;
				
				if (firstTime) {
					// On the first two-finger step the baseline equals the distance, so zoom
					// starts at 0.
					prevDistance = distance;
				}
				
				firstTime = false;
				
				if (Screen.dpi > 0) {
					// Pixels become inches. For example, a raw change of 10 px doubles to 20,
					// which at 326 dpi gives about 0.061.
					zoom_mag = ((distance - prevDistance) / Screen.dpi);
				} else {
					zoom_mag = (distance - prevDistance) / 132.0f; //132.0f DPI for iPhone 4, user can adjust this value at zoomSense if needed.
				}
				
				prevDistance = distance;
				
			}
			
		} else {
			
			// With zero panel output, all pan state is cleared and the two-finger baseline is
			// reset.
			X = 0;
			Y = 0;
			prevX = 0;
			prevY = 0;
			panX = 0;
			panY = 0;
			if (!useMouse) {
				zoom_mag = 0;
			} else {
				// When useMouse is set, zoom eases toward zero instead of stopping at once.
				zoom_mag = Mathf.Lerp(zoom_mag, 0.0f, Time.deltaTime * 10.0f);
			}
			
			firstTime = true;
		}
		
	}
	//--------------------------------------
	void Update () {
		
	}
	//--------------------------------------	
}
