/*
 * Calls the fire radar's LockTarget every quarter second, starting a quarter second after Start.
 */
using UnityEngine;

public class AutoLock : MonoBehaviour {

	public FireRadarDisplay fireRadar;
	private float time_period = 0.25f;
	
	void Start ()
	{
		InvokeRepeating( "SlowUpdate", time_period, time_period);
	}

	void SlowUpdate ()
	{
		fireRadar.LockTarget();
	}
}
