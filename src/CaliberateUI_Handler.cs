/*
 * Button handler for the calibrate control that only logs the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaliberateUI_Handler: MonoBehaviour
{
	public Button caliberateButton;

	public void CaliberateClicked()
	{
		Debug.Log("CaliberateClicked");
	}
}
