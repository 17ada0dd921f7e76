/*
 * Keeps a water surface near the main camera. When the camera is farther than distanceThreshold
 * from this object, the object snaps to the camera's x and z, at fixedAltitude above the
 * SeaLevel-tagged object.
 */
using UnityEngine;

public class WaterFollowPlayer : MonoBehaviour {
	public GameObject player;
	public float fixedAltitude;
	public float distanceThreshold = 200f;
	private Transform t;
	public Transform seaLevel;
	// Use this for initialization
	void Start () {
		t = transform; 
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (seaLevel ==null) {
			seaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		}
		// The main camera is read again every frame, so a change of main camera is followed.
		player = Camera.main.gameObject;	
		// Distance is measured in 3D, so a camera more than distanceThreshold above the water
		// repositions it on every frame.
		if(player != null && Vector3.Distance(player.transform.position, transform.position) > distanceThreshold) {
			t.position = new Vector3(player.transform.position.x, seaLevel.position.y + fixedAltitude, player.transform.position.z);
		}
	}
}
