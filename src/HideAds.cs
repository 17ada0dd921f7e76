using UnityEngine;

/// <summary>
/// Only logs on Start and keeps no state.
/// </summary>
public class HideAds : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log ("HideAds");
	}
}
