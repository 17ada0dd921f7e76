/*
 * Shows the exhaust temperature from the linked sensor on a needle. The reading is mapped through
 * a piecewise-linear table into degrees and added to the needle's resting local angle on the
 * chosen axis, which Start must store before Update runs.
 */
using UnityEngine;

public class ExhaustTemp : MonoBehaviour
{
	public SimEngineExhaustTemp exhaustTemp;
	public GameObject objIndicator;
	public bool isReverse;
	private Transform t;
	public float temp;
	public float[] tempTable;
	private Vector3 orgAngles;
	private float angle;
	public float UnitPerDash = 100f;
	public string RotateAxis = "Z";
	
	private void Start()
	{
		this.t = this.objIndicator.transform;
		this.orgAngles = this.t.localEulerAngles;
	}

	private void Update()
	{
		this.temp = this.exhaustTemp.exhaustTemp;
		this.angle = this.getTempFromTable(this.temp, this.tempTable);
		if (this.isReverse)
		{
			this.angle = -this.angle;
		}
		if (this.RotateAxis == "X")
		{
			this.t.localEulerAngles = new Vector3(this.orgAngles.x + this.angle, this.orgAngles.y, this.orgAngles.z);
		}
		else if (this.RotateAxis == "Y")
		{
			this.t.localEulerAngles = new Vector3(this.orgAngles.x, this.orgAngles.y + this.angle, this.orgAngles.z);
		}
		else if (this.RotateAxis == "Z")
		{
			this.t.localEulerAngles = new Vector3(this.orgAngles.x, this.orgAngles.y, this.orgAngles.z + this.angle);
		}
	}

	/// <summary>
	/// With UnitPerDash 100, a reading of 450 gives an index of 4.5, so the result lies halfway
	/// between entries 4 and 5. Whole-number indices return their entry exactly.
	/// </summary>
	private float getTempFromTable(float speed, float[] data)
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
