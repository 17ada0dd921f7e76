/*
 * Sets hour and minute needles from the global time of day each frame: one full minute-hand turn
 * per 60 minutes and one full hour-hand turn per 12 hours. Start stores each needle's resting
 * angles. Update replaces only the chosen axis with the computed angle and keeps the other two.
 */
using UnityEngine;

public class CLOCK : MonoBehaviour
{
	public Transform tHourNeedle;
	public Transform tMinNeedle;
	public bool isReverse;
	private float angle_hour;
	private float angle_min;
	private Vector3 org_min;
	private Vector3 org_hour;
	public string RotateAxis = "Z";

	private void Start()
	{
		// The minute needle is optional; without one, only the hour needle moves.
		if (this.tMinNeedle)
		{
			this.org_min = this.tMinNeedle.localEulerAngles;
		}
		this.org_hour = this.tHourNeedle.localEulerAngles;
	}

	private void Update()
	{
		this.angle_min = GlobalDayNight.timeOfDay_min / 60f * 360f;
		// A value of 3 gives 90 degrees; 15 gives 450, which points the same way.
		this.angle_hour = GlobalDayNight.timeOfDay / 12f * 360f;
		if (this.isReverse)
		{
			this.angle_min = -this.angle_min;
			this.angle_hour = -this.angle_hour;
		}
		if (this.RotateAxis == "X")
		{
			if (this.tHourNeedle)
			{
				this.tHourNeedle.localEulerAngles = new Vector3(this.angle_hour, this.org_hour.y, this.org_hour.z);
			}
			if (this.tMinNeedle)
			{
				this.tMinNeedle.localEulerAngles = new Vector3(this.angle_min, this.org_min.y, this.org_min.z);
			}
		}
		else if (this.RotateAxis == "Y")
		{
			if (this.tHourNeedle)
			{
				this.tHourNeedle.localEulerAngles = new Vector3(this.org_hour.x, this.angle_hour, this.org_hour.z);
			}
			if (this.tMinNeedle)
			{
				this.tMinNeedle.localEulerAngles = new Vector3(this.org_min.x, this.angle_min, this.org_min.z);
			}
		}
		else if (this.RotateAxis == "Z")
		{
			if (this.tHourNeedle)
			{
				this.tHourNeedle.localEulerAngles = new Vector3(this.org_hour.x, this.org_hour.y, this.angle_hour);
			}
			if (this.tMinNeedle)
			{
				this.tMinNeedle.localEulerAngles = new Vector3(this.org_min.x, this.org_min.y, this.angle_min);
			}
		}
	}
}
