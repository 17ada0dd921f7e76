using UnityEngine;

/// <summary>
/// Flies the aircraft to tTarget through its autopilot: banks toward it and holds its height.
/// Within waypointRadius it sends AI_WaypointReached once per waypoint to the waypoint with this
/// object, then goes on to the waypoint's nextWP if it has one. A route waypoint (one with a nextWP)
/// is only passed; a point with none, such as a bomber's initial point, is reported upward with the
/// waypoint (AI_Bomber releases on it).
/// </summary>
public class AI_FixedWing_Aircraft : MonoBehaviour
{
	public SimAircraft aircraft;
	public SimPlaneAutoPilot autopilot;
	public Transform tTarget;
	public float waypointRadius = 500f;
	public float cruiseSpeed = 150f;
	public float bankFactor = 60f;

	Transform reachedWP;

	void Start()
	{
		autopilot.SendMessage("StartAutoPilot", SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		if (tTarget == null)
		{
			return;
		}
		Transform t = aircraft.transform;
		Vector3 local = t.InverseTransformPoint(tTarget.position);
		float dist = local.magnitude;
		// A waypoint behind gets a full turn toward its side.
		float turn = local.z < 0f ? Mathf.Sign(local.x) : local.x / Mathf.Max(dist, 1f);
		autopilot.headingLCK = false;
		autopilot.setBankAngle = -Mathf.Clamp(turn * bankFactor, -autopilot.maxBankAngle, autopilot.maxBankAngle);
		autopilot.setASL = aircraft.altitude + tTarget.position.y - t.position.y;
		autopilot.setAirSpeed = cruiseSpeed;

		if (dist <= waypointRadius && reachedWP != tTarget)
		{
			reachedWP = tTarget;
			GameObject wp = tTarget.gameObject;
			wp.SendMessage("AI_WaypointReached", gameObject, SendMessageOptions.DontRequireReceiver);
			WayPoint next = wp.GetComponent<WayPoint>();
			if (next && next.nextWP)
			{
				tTarget = next.nextWP.transform;
			}
			else
			{
				SendMessageUpwards("AI_WaypointReached", wp, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
