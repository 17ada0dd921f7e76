/*
 * Turns a needle to show the cabin pressure differential read from the linked pressure component
 * each frame. Start records the needle's resting local angles once. Update maps the differential
 * through a piecewise-linear table into degrees and adds that to the resting angle on the chosen
 * axis, so Start must run before the first Update.
 */
using UnityEngine;

public class CABIN_PRESS_DIFF : MonoBehaviour
{
	public CABIN_PRESS cabinPressure;
	public GameObject objIndicator;
	public bool isReverse;
	public float[] dataTable;
	private Vector3 orgAngles;
	private float angle;
	private Transform t;
	public float UnitPerDash = 1000f;
	public string RotateAxis = "Z";
	
	private void Start()
	{
		this.t = this.objIndicator.transform;
		this.orgAngles = this.t.localEulerAngles;
	}

	private void Update()
	{
		// Negative differentials are clamped to zero, so the needle never drops below the table's
		// first entry.
		this.angle = this.getDataFromTable(Mathf.Max(this.cabinPressure.pressureDiff, 0f), this.dataTable);
		if (this.isReverse)
		{
			this.angle = -this.angle;
		}
		switch (this.RotateAxis)
		{
		case "X":
			this.t.localEulerAngles = new Vector3(this.orgAngles.x + this.angle, this.orgAngles.y, this.orgAngles.z);
			break;
		case "Y":
			this.t.localEulerAngles = new Vector3(this.orgAngles.x, this.orgAngles.y + this.angle, this.orgAngles.z);
			break;
		case "Z":
			this.t.localEulerAngles = new Vector3(this.orgAngles.x, this.orgAngles.y, this.orgAngles.z + this.angle);
			break;
		}
	}

	/// <summary>
	/// Interpolates between the table entries around speed / UnitPerDash: with UnitPerDash 1000,
	/// 2500 gives 2.5 and returns the midpoint of entries 2 and 3.
	/// </summary>
	private float getDataFromTable(float speed, float[] data)
	{
		float i_spd = speed / this.UnitPerDash;
		float i_0 = Mathf.CeilToInt(i_spd) - 1f;
		float i_1 = Mathf.CeilToInt(i_spd);
		float spd0 = this.lookUp((int)i_0, data);
		float spd1 = this.lookUp((int)i_1, data);
		float kSpd = spd1 - spd0;
		float spdSeg = spd0 - kSpd * i_0;
		return kSpd * i_spd + spdSeg;
	}

	private float lookUp(int index, float[] data)
	{
		if (index < 0)
		{
			index = 0;
		}
		if (index >= data.Length)
		{
			index = data.Length - 1;
		}
		return data[index];
	}
}
