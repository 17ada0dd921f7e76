/*
 * Holds the text element for the fuel percentage readout.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuelUI_Handler: MonoBehaviour
{
	public Text fuelPercentageText;
}
