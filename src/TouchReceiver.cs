/*
 * Turns touch events on a knob object into a joystick-style output and into tap, hold and release
 * messages. TouchInput calls touchDown, touchMove and touchUp with world positions. touchMove
 * drags the knob inside travel limits and computes the output, and a 0.02-second tick counter
 * measures how long a touch has lasted for tap and hold detection.
 */
using UnityEngine;

public class TouchReceiver : MonoBehaviour {
	
	/// <summary>
	/// Limits are offsets from orgPos in local units. Output is the offset divided by the full
	/// range, so with ±0.25 it spans about -0.5 to 0.5.
	/// </summary>
	public Vector2 travelLimitMax = new Vector2(0.25f, 0.25f);
	public Vector2 travelLimitMin = new Vector2(-0.25f, -0.25f);
	
	public Vector2 output = Vector2.zero;
	public Vector3 touchPosition = Vector3.zero;
	
	public GameObject touchEventTarget;
	
	public bool notShowUpInStandalone;
	
	public string inputButton;
	
	public bool allowTap;
	public bool doubleTap;
	/// <summary>
	/// In seconds, measured between tap releases.
	/// </summary>
	private float doubleTapDelay = 0.2f;
	
	/// <summary>
	/// Counted in 0.02-second ticks, so a tap must last under 20 ticks, about 0.4 seconds.
	/// </summary>
	private int tapMinTime = 0;
	private int tapMaxTime = 20;
	
	public bool allowTapHold;
	/// <summary>
	/// 100 ticks, about 2 seconds, before hold messages start.
	/// </summary>
	public int tapHoldTime = 100;
	
	private bool touchHold;
	
	public bool allowDrag = true;
	
	public bool DragXAxisAllow = true;
	public bool DragYAxisAllow = true;
	
	public bool autoCenter;
	
	public bool ReverseX;
	public bool ReverseY;
	
	public float sense = 0.05f;
	
	/// <summary>
	/// The counter wraps to 0 after 1000 ticks, about 20 seconds.
	/// </summary>
	private int counterMax = 1000;
	
	//-----------------------------------------------
	Transform t;
	public Vector3 orgPos;
	Vector3 downPos;
	Vector3 downOrgPos;
	
	bool down;
	int counter;
	
	float dx;
	float dy;
	float dz;
	
	float tapDownTime;
	
	float prevDy, prevDx;
	
	float time_prevTap;
	//------------------------------------------
	void Start () {
		
		t = transform;
		
		orgPos = new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z);
		
		downPos = orgPos;
		
		// Ticks every 0.02 seconds; touch duration is counted in these ticks, not in frames.
		InvokeRepeating("SlowUpdate", 0.02f, 0.02f);
		
	}
	//-------------------------------------------
	void SlowUpdate () {
		
		counter ++;
		if (counter > counterMax) {
			counter = 0;
		}
		
		// While held past tapHoldTime, TouchDown is broadcast and the counter restarts, so
		// TouchDown repeats about every 2 seconds. TouchHold is sent only once per hold.
		if (down && counter > tapHoldTime && allowTapHold) {
			
			if (touchEventTarget) {
				touchEventTarget.BroadcastMessage("TouchDown", gameObject.name, SendMessageOptions.DontRequireReceiver);
				
				if (!touchHold) {
					touchHold = true;
					touchEventTarget.BroadcastMessage("TouchHold", gameObject.name, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			counter = 0;
		}
	}
	//--------------------------------------------
	void touchDown (Vector3 pos) {
		
		touchPosition = pos;
		
		// Only the first down of a touch records the grab point and the knob's position; repeated
		// downs update only touchPosition.
		if (!down) {
			
			downPos = pos;
			downOrgPos = t.localPosition;
			down = true;
			counter = 0;
			
		}
		
	}
	//--------------------------------------------
	void touchMove (Vector3 dest) {
		
		touchPosition = dest;
		
		//......................................
		if (allowDrag && down) {
			float curLocalPosX = t.localPosition.x;
			float curLocalPosY = t.localPosition.y;
			
			if (DragXAxisAllow) {
				// The drag is measured from the grab point, not from the last move.
				dx = (dest.x - downPos.x);
				
				// Moving position of the knob relative to the origin of the Input Area.
				float ptr = dx - prevDx;
				
				// Limit a travel longer than maximum travel.
				if ((curLocalPosX - orgPos.x) < travelLimitMin.x && ptr < 0) { return; }
				// If the knob is already past a limit and the finger keeps moving outward, the
				// whole move is ignored, so neither axis nor the output changes.
				if ((curLocalPosX - orgPos.x) > travelLimitMax.x && ptr > 0) { return; }
				
				prevDx = dx;
			}
			
			if (DragYAxisAllow) {
				dy = (dest.y - downPos.y);
				
				// Moving position of the knob relative to the origin of the Input Area.
				float ptr = dy - prevDy;
				
				// Limit a travel longer than maximum travel.
				if ((curLocalPosY - orgPos.y) < travelLimitMin.y && ptr < 0) { return; }
				if ((curLocalPosY - orgPos.y) > travelLimitMax.y && ptr > 0) { return; }
				
				prevDy = dy;
			}
			
			float curRelativeX = curLocalPosX - orgPos.x;
			float curRelativeY = curLocalPosY - orgPos.y;
			
			if (ReverseX) {
				curRelativeX *= -1;
			}
			
			if (ReverseY) {
				curRelativeY *= -1;
			}
			
			// The output uses the knob's position from before this move. An offset of 0.25 over a
			// range of 0.5 gives 0.5.
			output = new Vector2(curRelativeX / Mathf.Abs(travelLimitMax.x - travelLimitMin.x), curRelativeY / Mathf.Abs(travelLimitMax.y - travelLimitMin.y));
			
			// The knob follows the finger one to one from where it was grabbed.
			t.localPosition = new Vector3 (downOrgPos.x + dx, downOrgPos.y + dy, downOrgPos.z + dz);
			
			
		}
		
	}
	
	/// <summary>
	/// Uses the same scaling as touchMove but ignores ReverseX and ReverseY; TouchSlideBar calls it
	/// after placing the knob by code.
	/// </summary>
	public void calcOutput () {
		float x = t.localPosition.x;
		float y = t.localPosition.y;
		
		float dx = x - orgPos.x;
		float dy = y - orgPos.y;
		
		//..................................................
		output = new Vector2(dx / Mathf.Abs(travelLimitMax.x - travelLimitMin.x), dy / Mathf.Abs(travelLimitMax.y - travelLimitMin.y));
		
		
	}
	
	//--------------------------------------------
	void touchUp (Vector3 pos) {
		
		touchPosition = Vector3.zero;
		
		if (down) {
			
			if (autoCenter) {
				// With autoCenter set, only the output is zeroed.
				resetTouch();
			}
			
			
			down = false;
			
			if (touchHold && allowTapHold) {
				touchHold = false;
				touchEventTarget.BroadcastMessage("TouchRelease", gameObject.name);
			}
			
			// A tap needs allowTap and a touch between 1 and 19 ticks long. In double-tap mode,
			// the tap message is sent only if the previous qualifying release was at most 0.2
			// seconds earlier.
			if (allowTap && counter < tapMaxTime && counter > tapMinTime) {
				
				//..................................
				if (doubleTap) {
					
					if ((Time.time - time_prevTap) <= doubleTapDelay ) {
						// Double Tap.
						
						// Touch event target is optional. You can explicitly call touch receiver (this script) or use event target.
						if (touchEventTarget != null) {
							touchEventTarget.BroadcastMessage("TouchTap", gameObject.name, SendMessageOptions.DontRequireReceiver);
						}
						
						// Besides the optional target, the tap is always broadcast through this
						// object's own hierarchy.
						BroadcastMessage("TouchTap", gameObject.name, SendMessageOptions.DontRequireReceiver);
					}
					
				} else {
					
					// Touch event target is optional. You can explicitly call touch receiver (this script) or use event target.
					if (touchEventTarget != null) {
						touchEventTarget.BroadcastMessage("TouchTap", gameObject.name, SendMessageOptions.DontRequireReceiver);
					}
					
					BroadcastMessage("TouchTap", gameObject.name, SendMessageOptions.DontRequireReceiver);
				}
				
				// Update time of previous tap (when released).
				time_prevTap = Time.time;
				
			}
			
			
		}
	}
	//---------------------------------------------
	public void resetTouch () {
		output = Vector2.zero;
	}
	
	public void maxOutput () {
		output = new Vector2(1.0f, 1.0f);
	}
	
	public void setTouchPosition (Vector3 pos) {
		
		t.localPosition = pos;
		
	}
	
	public void setTouchEventTarget (GameObject target) {
		touchEventTarget = target;
	}
		
	public void setAllowHold (bool val) {
		allowTapHold = val;
	}
	//---------------------------------------------
}
