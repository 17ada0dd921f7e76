/*
 * Lets a UI slider move only while a pointer is held on it, and returns it to returnValue every
 * frame otherwise, as well as when this component is enabled or disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISliderAutoReturn : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	
	public Slider targetSlider;
	public float returnValue = 1;
	
	private bool isLocked = true;
	
	public void OnPointerUp (PointerEventData eventData) {
		isLocked = true;
	}
	
	public void OnPointerDown (PointerEventData eventData) {
		isLocked = false;
	}
	
	void OnEnable () {
		targetSlider.value = returnValue;
	}
	
	void OnDisable () {
		targetSlider.value = returnValue;
	}
	
	void Update () {
		
		// While no pointer is down, the slider is reset every frame, so a drag has effect only
		// while it lasts.
		if (isLocked == true) {
			targetSlider.value = returnValue;
		}
		
	}
	
}
