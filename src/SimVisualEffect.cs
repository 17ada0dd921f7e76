/*
 * Looks up the tagged camera manager at start; the update does nothing.
 */
using UnityEngine;

public class SimVisualEffect: MonoBehaviour
{
	public GameObject cameraManager;
	public SimAircraft aircraft;
	float grndspeed;
	void Start()
	{
		cameraManager = GameObject.FindGameObjectWithTag("CamManager");
	}
	void Update()
	{
	}
}
