/*
 * Puts both eject sliders back to zero when the default action fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class EjectUI_Handler: MonoBehaviour
{
	public Slider leftEjectSlider, rightEjectSlider;

	public void EjectDefault()
	{
		leftEjectSlider.value = 0;
		rightEjectSlider.value = 0;
	}
}
