/*
 * Holds a fixed damaged-aircraft notice; its newline escapes give five lines of text with a blank
 * line after the second.
 */
using UnityEngine;

public class GlobalText : MonoBehaviour {
	public static string text_AircraftDamaged="This aircraft is out of service \n"+
										" due to damages from the last battle.\n\n"+
										"Please select a different one and \n"+
										"this aircraft will be fixed \n"+
										"on your next battle.";
}
