/*
 * Holds the text element for the health percentage readout.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthUI_Handler: MonoBehaviour
{
	public Text healthPercentageText;
}
