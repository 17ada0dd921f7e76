/*
 * Static holder for one key string whose value matches its field name.
 */
using UnityEngine;

public class GlobalKey : MonoBehaviour {

	public static string lastCrashAircraftName="lastCrashAircraftName";

}
