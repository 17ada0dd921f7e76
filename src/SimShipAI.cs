/*
 * On the master client only, eases the ship's rigidbody velocity each physics step toward 12 units
 * per second along its forward axis.
 */
using UnityEngine;

public class SimShipAI : MonoBehaviour {
	private Transform t;
	private float v = 12;
	
	void Start () 
	{
		t = transform;
	}
	
	void FixedUpdate()
	{
		if (PhotonNetwork.isMasterClient) GetComponent<Rigidbody>().velocity = Vector3.Lerp(GetComponent<Rigidbody>().velocity, t.forward * v, Time.deltaTime);
	}
}
