using UnityEngine;

/// <summary>
/// Per-aircraft values that SimCatapult copies when the aircraft enters its trigger.
/// </summary>
public class SimCatapultData : MonoBehaviour {
	public float launchForce;
	public float blocker_Z_dist=9.721803f;
}
