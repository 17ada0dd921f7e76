/*
 * Handles the rudder slider, resetting it and logging its value.
 */
using UnityEngine;
using UnityEngine.UI;

public class RudderUI_Handler: MonoBehaviour
{
	public Slider ruddleSlider;

	public void RuddleDefault()
	{
		// 0.5 is the midpoint of a default 0–1 slider.
		ruddleSlider.value = 0.5f;
	}


	public void RuddleSlideValue()
	{
		Debug.Log(ruddleSlider.value);
	}
}
