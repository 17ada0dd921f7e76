/*
 * Static difficulty values; a timeScale of zero makes day-night colors snap instead of blending.
 */
using UnityEngine;

public class GlobalDifficulty : MonoBehaviour
{
	public static float fuelConsumptionScale=5;
	public static float fuelLoad=1;
	
	public static float timeScale=1;
	
	public static float startHour=-1;
	public static float startMin=-1;
}
