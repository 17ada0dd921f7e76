using UnityEngine;

public class PushNotification : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
}
