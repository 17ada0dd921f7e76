using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The label beside a loadout slider. UpdateLabel shows a 0..1 value as a percentage; UpdateLabelRaw
/// shows the slider's own number.
/// </summary>
public class ShowSliderValue : MonoBehaviour {

	public Text label;
	public string format = "0";

	public void UpdateLabel (float value) {
		label.text = (value * 100f).ToString (format) + "%";
	}

	public void UpdateLabelRaw (float value) {
		label.text = value.ToString (format);
	}
}
