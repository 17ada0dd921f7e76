/*
 * Trigger volume that gives a Player-tagged collider a 12-unit wind along this object's forward
 * while inside and zero on exit.
 */
using UnityEngine;

public class SimWindArea: MonoBehaviour
{
	public Vector3 vWind;
	Transform t;

	void Start()
	{
		t = transform;
	}

	void OnTriggerEnter(Collider other)
	{
		// Recomputed on each entry, so a rotated area blows along its current facing.
		vWind = t.forward.normalized * 12;

		if (other.tag == "Player")
		{
			other.BroadcastMessage("SetWind", vWind, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			other.BroadcastMessage("SetWind", Vector3.zero, SendMessageOptions.DontRequireReceiver);
		}
	}
}
