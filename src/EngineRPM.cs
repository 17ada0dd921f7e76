/*
 * Drives an RPM needle from the linked turbine engine. Each frame the engine speed is scaled,
 * mapped through a piecewise-linear table to degrees and added to the needle's resting angle on
 * one axis. An optional second transform copies the main needle's world rotation. In debug mode
 * the engine is not read, so speed is whatever was set from outside.
 */
using UnityEngine;

public class EngineRPM : MonoBehaviour
{
	public bool debug;
	public SimTurbineEngine engine;
	public GameObject objIndicator;
	public Transform objIndicator1;
	public bool isReverse;
	private Transform t;
	public float speed;
	public float[] speedTable;
	public float RPM_multiply = 1f;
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
		if (!this.debug)
		{
			this.speed = this.engine.engineRPM;
		}
		this.speed *= this.RPM_multiply;
		this.angle = this.getSpeedFromTable(this.speed, this.speedTable);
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
		if (this.objIndicator1)
		{
			// World rotation is copied, so the second needle matches the first's orientation
			// whatever its own parent is.
			this.objIndicator1.rotation = this.t.rotation;
		}
	}

	/// <summary>
	/// The table needs at least one entry. Readings past its end return the last entry, and 0 or
	/// less returns the first.
	/// </summary>
	private float getSpeedFromTable(float speed, float[] data)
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
