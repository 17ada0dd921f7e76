/*
 * Handlers for the left and right fire buttons, each only logging its click.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponFireUI_Handler: MonoBehaviour
{
	public Button leftFireButton;
	public Button rightFireButton;

	public void LeftFireButtonClicked()
	{
		Debug.Log("LeftFireButtonClicked");
	}

	public void RightFireButtonClicked()
	{
		Debug.Log("RightFireButtonClicked");
	}
}
