/*
 * Displays fuel flow on a needle. The hourly flow rate in kg from the consumption component is
 * scaled by convFactor and mapped through a piecewise-linear table to a target angle. The needle
 * approaches that target gradually, and the result is added to its resting angle on the chosen
 * axis.
 */
using UnityEngine;

public class FUEL_FLOW : MonoBehaviour
{
	public SimFuelConsumption simFuelConsump;
	public GameObject objIndicator;
	public bool isReverse;
	public float fflow;
	public float[] dataTable;
	private Vector3 orgAngles;
	private float angle;
	private float targetAngle;
	private Transform t;
	public float UnitPerDash = 100f;
	public string RotateAxis = "Z";
	public float convFactor = 1f;

	private void Start()
	{
		this.t = this.objIndicator.transform;
		this.orgAngles = this.t.localEulerAngles;
	}

	private void Update()
	{
		this.fflow = this.simFuelConsump.flowRate_kg_per_hour * this.convFactor;
		this.targetAngle = this.getDataFromTable(this.fflow, this.dataTable);
		if (this.isReverse)
		{
			this.targetAngle = -this.targetAngle;
		}
		// Each frame closes a deltaTime fraction of the gap, starting from zero, so the needle
		// lags changes by about a second. LerpAngle takes the shorter way round.
		this.angle = Mathf.LerpAngle(this.angle, this.targetAngle, Time.deltaTime);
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
	/// Clamped lookups hold the result at the last entry for flows beyond the table and at the
	/// first entry for zero flow.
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
