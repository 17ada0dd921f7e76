/*
 * Rotates an indicator to the aircraft's world yaw minus a fixed offset. The result is written as
 * an absolute angle on the chosen axis, and the other two axes keep the indicator's starting
 * values.
 */
using UnityEngine;

public class Compass : MonoBehaviour
{
	public Transform tAircraft;
	public Transform tIndicator;
	public bool isReverse;
	public float heading;
	public float offset;
	private Vector3 orgAngles;
	public string RotateAxis = "Y";

	private void Start()
	{
		this.orgAngles = this.tIndicator.localEulerAngles;
	}

	private void Update()
	{
		// With offset 10, a yaw of 100 shows as 90.
		this.heading = this.tAircraft.rotation.eulerAngles.y - this.offset;
		if (this.isReverse)
		{
			this.heading = -this.heading;
		}
		if (this.tIndicator)
		{
			if (this.RotateAxis == "X")
			{
				this.tIndicator.localEulerAngles = new Vector3(this.heading, this.orgAngles.y, this.orgAngles.z);
			}
			else if (this.RotateAxis == "Y")
			{
				this.tIndicator.localEulerAngles = new Vector3(this.orgAngles.x, this.heading, this.orgAngles.z);
			}
			else if (this.RotateAxis == "Z")
			{
				this.tIndicator.localEulerAngles = new Vector3(this.orgAngles.x, this.orgAngles.y, this.heading);
			}
		}
	}
}
