/*
 * Shows the throttle slider as a rounded percentage every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThrottleUI_Handler: MonoBehaviour
{
	public Slider throttleSlider;
	public Text throttlePercentageText;


	private void Update()
	{
		var throttlevalue = throttleSlider.value * 100f;

		// The "0" format rounds, so 0.456 shows as "46%".
		throttlePercentageText.text = throttlevalue.ToString("0") + "%";
	}
}
