using UnityEngine;

/// <summary>
/// Terrain-following radar. While active it looks lookAheadTime seconds ahead along the flight path
/// and gives target_ASL: the higher of the ground there and the ground below, plus clearance_AGL.
/// The autopilot engages it at or below max_TFR_engage_ALT above the ground.
/// </summary>
public class TFR_Display : MonoBehaviour
{
	public SimAircraft aircraft;
	public bool isActive;
	public float max_TFR_engage_ALT = 600f;
	public float clearance_AGL = 150f;
	public float lookAheadTime = 5f;
	public float target_ASL;

	RaycastHit hit;

	void Update()
	{
		if (!isActive)
		{
			// Off, it holds the current altitude, so engaging starts from level flight.
			target_ASL = aircraft.altitude;
			return;
		}
		Transform t = aircraft.transform;
		// Sea level in world space, from the aircraft's own altitude reading.
		float seaLevelY = t.position.y - aircraft.altitude;
		float groundASL = aircraft.altitude - aircraft.altitudeAGL;
		Vector3 ahead = t.position + aircraft.myRigid.velocity * lookAheadTime;
		// 272 is the ground layers (4 and 8), as SimAircraft measures altitudeAGL.
		if (Physics.Raycast(new Vector3(ahead.x, t.position.y + 10000f, ahead.z), Vector3.down, out hit, 60000f, 272))
		{
			groundASL = Mathf.Max(groundASL, hit.point.y - seaLevelY);
		}
		target_ASL = groundASL + clearance_AGL;
	}
}
