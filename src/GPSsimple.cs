/*
 * Updates a simple navigation readout every updatePeriod seconds instead of every frame. It shows
 * the ground track from the aircraft's velocity and the name, distance and bearing of the current
 * turn point. Start replaces the first turn point with the object tagged "wpHome" and creates a
 * child helper transform used to aim at the target. SlowUpdate does nothing until the aircraft has
 * a rigidbody.
 */
using System;
using UnityEngine;

public class GPSsimple : MonoBehaviour
{
	public SimAircraft aircraft;
	public Transform[] turnPoints;
	public int curTPIndex;
	public TextMesh textTrack;
	public TextMesh textTP;
	public TextMesh textDist;
	public TextMesh textBrg;
	private float trk;
	private float dist;
	private float brg;
	private Transform t;
	private Transform temp;
	public float updatePeriod = 0.5f;

	private void Start()
	{
		base.InvokeRepeating("SlowUpdate", 0f, this.updatePeriod);
		this.t = base.transform;
		this.temp = new GameObject().transform;
		this.temp.parent = this.t;
		this.temp.localPosition = Vector3.zero;
		this.temp.localEulerAngles = Vector3.zero;
		this.turnPoints[0] = GameObject.FindGameObjectWithTag("wpHome").transform;
	}

	private void SlowUpdate()
	{
		if (this.aircraft.myRigid == null)
		{
			return;
		}
		// Signed angle from world forward to the velocity about world up, positive to the right. A
		// velocity along +X gives 90; along -X it gives -90, which wraps to 270.
		this.trk = Mathf.RoundToInt(this.ContAngle(Vector3.forward, this.aircraft.myRigid.velocity, Vector3.up));
		if (this.trk < 0f)
		{
			this.trk += 360f;
		}
		if (this.trk == -1f)
		{
			this.textTrack.text = "___";
		}
		else
		{
			this.textTrack.text = string.Format("{0:000}", this.trk);
		}
		if (this.turnPoints.Length > 0)
		{
			this.textTP.text = this.turnPoints[this.curTPIndex].name;
			this.dist = Vector3.Distance(this.aircraft.transform.position, this.turnPoints[this.curTPIndex].position);
			// The distance is multiplied by 1/1852 and rounded to one decimal, so 3704 shows as
			// 2.0.
			this.textDist.text = string.Format("{0: 0.0}", Math.Round((double)this.dist * 0.0005399570218287408, 1));
			this.temp.LookAt(this.turnPoints[this.curTPIndex]);
			this.temp.localEulerAngles = new Vector3(0f, this.temp.localEulerAngles.y, this.temp.localEulerAngles.z);
			// The helper's pitch is cleared, so only the horizontal direction counts. Negating the
			// signed angle from target to this object's forward gives the angle from its forward
			// to the target, about its own up axis, wrapped into 0–360.
			this.brg = -Mathf.RoundToInt(this.ContAngle(this.temp.forward, this.t.forward, this.t.up));
			if (this.brg < 0f)
			{
				this.brg += 360f;
			}
			this.textBrg.text = string.Format("{0:000}", this.brg);
		}
		else
		{
			this.textTP.text = "__________";
			this.textDist.text = "____";
			this.textBrg.text = "___";
		}
	}

	private float ContAngle(Vector3 fwd, Vector3 targetDir, Vector3 upDir)
	{
		float angle = Vector3.Angle(fwd, targetDir);
		float dir = this.AngleDir(fwd, targetDir, upDir);
		if (dir == -1f)
		{
			return -angle;
		}
		return angle;
	}

	private float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		if (dir > 0f)
		{
			return 1f;
		}
		if (dir < 0f)
		{
			return -1f;
		}
		return 0f;
	}
}
