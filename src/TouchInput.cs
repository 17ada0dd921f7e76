/*
 * Turns mouse or touch input into touch events for scene objects. Update feeds up to two pointers
 * into touchDown, touchMove and touchUp. These cast a ray from the active camera, keep the first
 * object hit for each pointer, and broadcast the event name with the touch's world position to
 * that object until the pointer is released. A down that hits nothing through the first camera may
 * switch the active camera to the second.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour {
	
	public Camera firstCamera;
	public Camera secondCamera;
	
	public float RayLen = 1.0f;
	
	/// <summary>
	/// Screen and world positions of one pointer, with copies of the values from the previous
	/// update.
	/// </summary>
	public struct TouchPoint {
		
		public Vector2 pos2pre, pos2;
		public Vector3 pos3, pos3pre;
		
		public bool active;
		
	}
	
	/// <summary>
	/// Indexed by finger id, so only ids 0 and 1 are stored.
	/// </summary>
	public TouchPoint[] touchPoints = new TouchPoint[2];
	private const int touchLimit = 2;
	
	private Camera currCam;
	/// <summary>
	/// Holds the object hit by each pointer; once set, it receives all events until that pointer
	/// goes up.
	/// </summary>
	private GameObject[] receivers = new GameObject[touchLimit];
	
	private bool mouseDrag = false;
	
	public int touchCount;
	
	void Start () {
		currCam = firstCamera;
	}
	
	/// <summary>
	/// Only the two fields are exchanged. The active camera changes on the next touch down or touch
	/// up.
	/// </summary>
	public void swapCamera () {
		Camera c = firstCamera;
		firstCamera = secondCamera;
		secondCamera = c;
	}
	
	void Update () {
		
		// While the active camera is disabled, no input is processed and touchCount keeps its last
		// value.
		if (!currCam.enabled) {
			return;
		}
		
		// The count is taken before this frame's input, so it reflects the state after the
		// previous frame.
		touchCount = 0;
		
		foreach (TouchPoint tp in touchPoints) {
			if (tp.active) {
				touchCount ++;
				
			}
		}
		
		// In the editor and on desktop players, the left mouse button acts as touch 0.
		if (Application.isEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer) {
			
			if (Input.GetMouseButtonDown(0) && !mouseDrag) {
				touchDown(0, Input.mousePosition);
				mouseDrag = true;
			}
			
			if (mouseDrag) {
				touchMove(0, Input.mousePosition);
			}
			
			if (Input.GetMouseButtonUp(0)) {
				touchUp(0, Input.mousePosition);
				mouseDrag = false;
			}
			
		} else {
			
			foreach (Touch tch in Input.touches) {
				
				// Only Began, Moved and Ended phases of finger ids below 2 are forwarded.
				if (tch.fingerId < touchLimit) {
					
					switch (tch.phase) {
						case TouchPhase.Began: touchDown(tch.fingerId, tch.position); break;
						case TouchPhase.Moved: touchMove(tch.fingerId, tch.position); break;
						case TouchPhase.Ended: touchUp(tch.fingerId, tch.position); break;
					}
					
				}
				
			}
		}
		
	}
	
	public void touchDown (int touch_id, Vector2 position) {
		updateTouch(touch_id, true, position, "touchDown");
	}
	
	public void touchMove (int touch_id, Vector2 position) {
		updateTouch(touch_id, true, position, "touchMove");
	}
	
	public void touchUp (int touch_id, Vector2 position) {
		updateTouch(touch_id, false, position, "touchUp");
		
		// Cleared after the up event is delivered, so the next down casts a fresh ray.
		receivers[touch_id] = null;
	}
	
	void updateTouch (int touch_id, bool active, Vector2 pos2, string strEvent) {
		
		switch (strEvent) {
		case "touchDown":
			
			// if new receiver found, use that camera.
			if (!updateTouchCamera(currCam, touch_id, active, pos2, strEvent)) {
				
				if (secondCamera != null && updateTouchCamera(secondCamera, touch_id, active, pos2, strEvent)) {
					currCam = secondCamera;
					
				}
				
			}
			
			break;
			
		case "touchMove":
			updateTouchCamera(currCam, touch_id, active, pos2, strEvent);
			break;
			
		case "touchUp":
			updateTouchCamera(currCam, touch_id, active, pos2, strEvent);
			// After every release, the first camera becomes the active camera again.
			currCam = firstCamera;
			break;
		}
		
	}
	
	bool updateTouchCamera (Camera cam, int touch_id, bool active, Vector2 pos2, string strEvent) {
		touchPoints[touch_id].active = active;
		
		touchPoints[touch_id].pos2 = pos2;
		touchPoints[touch_id].pos3 = cam.ScreenToWorldPoint(new Vector3(pos2.x, pos2.y, cam.nearClipPlane));
		
		// The raycast gets a copy of the touch point taken after the new positions are written.
		// The previous-position fields are then overwritten, so they equal the current values once
		// this method returns.
		bool hitFound = rayCast(cam, touch_id, touchPoints[touch_id], strEvent);
		
		touchPoints[touch_id].pos2pre = touchPoints[touch_id].pos2;
		touchPoints[touch_id].pos3pre = touchPoints[touch_id].pos3;
		
		return hitFound;
	}
	
	bool rayCast (Camera cam, int touch_id, TouchPoint tp, string strEvent) {
		
		// A ray is cast only when the pointer has no receiver yet; later events go to that object
		// even if the pointer has moved off it.
		if (receivers[touch_id] == null) {
			Ray r = cam.ScreenPointToRay(new Vector3(tp.pos2.x, tp.pos2.y, cam.nearClipPlane));
			
			Debug.DrawRay(r.origin, r.direction * RayLen, Color.yellow);
			RaycastHit hit;
			if (Physics.Raycast(r, out hit, RayLen)) {
				receivers[touch_id] = hit.transform.gameObject;
			}
		}
		
		if (receivers[touch_id] != null) {
			// The event name matches methods such as touchDown, touchMove and touchUp on
			// TouchReceiver, which take the world position.
			receivers[touch_id].BroadcastMessage(strEvent, tp.pos3, SendMessageOptions.DontRequireReceiver);
			
			return true;
			
		}
		
		return false;
		
	}
	
	void OnDrawGizmos () {
		
		foreach (TouchPoint tp in touchPoints) {
			
			if (tp.active) {
				Gizmos.color = Color.red;
				Gizmos.DrawSphere(tp.pos3, 0.1f);
				
			}
		}
		
	}
	
}
