using UnityEngine;

/// <summary>
/// Per-aircraft values that SimCatapult copies when the aircraft enters its trigger. The engine's
/// MaxPowerON is passed on as MaxPower to the catapult holding this aircraft.
/// </summary>
public class SimCatapultData : MonoBehaviour {
	public float launchForce;
	public float blocker_Z_dist=9.721803f;

	void MaxPowerON(){
		foreach(SimCatapult cat in FindObjectsOfType<SimCatapult>())
			if(cat.tAircraft==transform)
				cat.SendMessage("MaxPower");
	}
}
