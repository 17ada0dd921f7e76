/*
 * Lets a UI slider change only while a pointer is held on it. When released, the slider is held at
 * the last value it had during the drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISliderLock : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	public Slider targetSlider;
	public float sliderValue;
	
	private bool isLocked = true;
	
	void Awake () {
		// The starting value comes from the slider as it is in Awake.
		sliderValue = targetSlider.value;
	}
	
	public void OnPointerDown (PointerEventData eventData) {
		isLocked = false;
	}
	
	public void OnPointerUp (PointerEventData eventData) {
		isLocked = true;
	}
	
	//---------------
	
	void Update () {
		
		// Locked, the stored value is written to the slider. Unlocked, the stored value follows
		// the slider, so the drag result stays after release.
		if (isLocked == true) {
			targetSlider.value = sliderValue;
		} else {
			sliderValue = targetSlider.value;
		}
		
	}
	
	/// <summary>
	/// Lets a message set the held value from outside.
	/// </summary>
	void SetSliderValue (float val) {
		sliderValue = val;
	}
	
}
