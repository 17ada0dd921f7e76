/*
 * Tows a glider toward this winch with a force along the cable line applied at the hook point. The
 * hook releases when the cable is within 20° of vertical while towing, when the glider climbs more
 * than 1000 units above the winch, or when the player taps the hook control. A tap is broadcast as
 * ReleaseHook through the flight environment. Releasing tells the glider, drops its references and
 * stops the pull.
 */
using UnityEngine;
using System.Collections;

public class SimWinchLaunch: MonoBehaviour
{
	public GameObject FlightEnvironment;
	public Rigidbody glider;
	public Transform winchHook;
	public bool release = true;

	public float angle;
	public float powerFactor = 0.4f;
	private Transform t;
	public TouchReceiver touchHookRelease;
	private float maxAltitude = 1000.0f;

	private void Start()
	{
		t = transform;


		touchHookRelease = GameObject.FindGameObjectWithTag("uiControlHook").GetComponent<TouchReceiver>();
		// Taps on the hook control are routed to this object's TouchTap.
		touchHookRelease.touchEventTarget = gameObject;

		FlightEnvironment = GameObject.FindGameObjectWithTag("FlightEnvironment");
	}

	/// <summary>
	/// Starts the tow two seconds after the coroutine begins.
	/// </summary>
	private IEnumerator StartLauncher()
	{
		yield return new WaitForSeconds(2);
		release = false;
	}

	private void TouchTap(string source)
	{
		switch (source)
		{
			case "hook":
				FlightEnvironment.BroadcastMessage("ReleaseHook");
				break;
		}
	}

	private void FixedUpdate()
	{
		if (glider)
		{
			// After LookAt, forward points from the winch to the glider, which the angle and force
			// below both use.
			t.LookAt(glider.gameObject.transform);
			// The result is the cable's angle from vertical: 0 with the glider straight overhead,
			// 90 when level. A glider 1000 up and 300 away gives about 16.7°, which triggers
			// release.
			angle = -ContAngle(t.forward, Vector3.up, t.right);

			if (((angle < 20) && !release) || (glider.position.y - t.position.y > maxAltitude))
			{
				FlightEnvironment.BroadcastMessage("ReleaseHook");
			}

			if (!release)
			{
				if (winchHook != null)
				{
					// The negative forward vector points from the glider back toward the winch;
					// applying it at the hook also adds torque.
					Vector3 force = -t.forward * powerFactor;
					glider.AddForceAtPosition(force, winchHook.position);
				}
			}
		}
	}

	private void ReleaseHook()
	{
		if (glider)
		{
			// The glider is told about the release before its references are dropped.
			glider.gameObject.BroadcastMessage("hookReleased", true);
			glider = null;

			if (winchHook)
			{
				winchHook = null;
			}

			release = true;
		}
	}

	/// <summary>
	/// Clears the tow without notifying the glider.
	/// </summary>
	private void GameRestart()
	{
		if (glider)
		{
			glider = null;

			if (winchHook)
			{
				winchHook = null;
			}

			release = true;
		}
	}

	/// <summary>
	/// Returns the unsigned angle with the sign of AngleDir; a zero direction keeps it positive.
	/// </summary>
	private float ContAngle(Vector3 fwd, Vector3 targetDir, Vector3 upDir)
	{
		var ang = Vector3.Angle(fwd, targetDir);


		if (AngleDir(fwd, targetDir, upDir) == -1) return -ang;
		return ang;
	}

	/// <summary>
	/// Returns the sign of the cross product projected on up: 1, -1, or 0 when the vectors are
	/// parallel.
	/// </summary>
	private float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		if (dir > 0.0) return 1.0f;
		if (dir < 0.0) return -1.0f;
		return 0.0f;
	}
}
