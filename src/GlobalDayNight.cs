/*
 * Shares the current time of day and the phase start thresholds that day-night color controllers
 * compare it against.
 */
using UnityEngine;

public class GlobalDayNight : MonoBehaviour {
	
	public static float timeOfDay;
	public static float timeOfDay_hour;
	public static float timeOfDay_min;
	
//Day / Night transition timing
	public static float timeDawn_start=5.7f;	//5.7
	public static float timeNoon_start=6.4f;	//6.4
	public static float timeDusk_start=16.9f;	//16.9
	public static float timeNight_start=17.5f;	//17.5
}
