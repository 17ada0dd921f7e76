/*
 * Button handler for the weapon control that only logs the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUI_Handler: MonoBehaviour
{
	public Button weaponButton;

	public void WeaponClicked()
	{
		Debug.Log("WeaponClicked");
	}
}
