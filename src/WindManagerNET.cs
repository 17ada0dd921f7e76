/*
 * Holds a wind object prefab reference and a wind direction value for wind generation.
 */
using UnityEngine;

public class WindManagerNET : MonoBehaviour {
	public GameObject windObjectPrefab;
	SimWind.WindDirection windDir;

	void GenerateWinds( bool isOnline ){
	}
}
