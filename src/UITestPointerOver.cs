/*
 * Tracks whether a pointer is over this UI element and how many are pressed on it, and forwards
 * each press and release to an optional receiver as Pt_Down and Pt_Up messages.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UITestPointerOver : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {
	
	public bool isOver;
	
	public int fingerCount;
	
	public int activeTouchIndex;
	
	public GameObject eventReceiver;
	
	public void OnPointerEnter (PointerEventData eventData) {
		isOver = true;
	}
	
	public void OnPointerExit (PointerEventData eventData) {
		isOver = false;
	}
	
	public void OnPointerDown (PointerEventData eventData) {
		// Holds the id of the most recent pointer to go down; releases do not change it.
		activeTouchIndex = eventData.pointerId;
		
		fingerCount ++;
		
		// The count is kept between 0 and 2, so a third press or an extra release does not move it
		// further.
		if (fingerCount > 2) {
			fingerCount = 2;
		}
		
		if (eventReceiver) {
			// The whole PointerEventData is passed to the receiver's hierarchy.
			eventReceiver.BroadcastMessage("Pt_Down", eventData);
		}
	}
	
	public void OnPointerUp (PointerEventData eventData) {
		fingerCount --;
		
		if (fingerCount < 0) {
			fingerCount = 0;
		}
		
		if (eventReceiver) {
			eventReceiver.BroadcastMessage("Pt_Up", eventData);
		}
	}
}
