/*
 * Button handler for the auto control that only logs the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoUI_Handler: MonoBehaviour
{
	public Button autoButton;

	public void AutoClicked()
	{
		Debug.Log("AutoClicked");
	}
}
