/*
 * Button handler for the view control that only logs the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewUI_Handler: MonoBehaviour
{
	public Button viewButton;

	public void ViewClicked()
	{
		Debug.Log("ViewClicked");
	}
}
