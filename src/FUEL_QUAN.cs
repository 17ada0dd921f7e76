/*
 * Shows fuel quantity on a needle. Each frame the internal fuel is converted to kilograms using
 * the consumption component's density and the global fuel consumption scale, then multiplied by
 * convFactor. The result is mapped through a piecewise-linear table, eased toward, and added to
 * the needle's resting angle on one axis.
 */
using UnityEngine;

public class FUEL_QUAN : MonoBehaviour
{
	public SimFuelConsumption simFuelConsump;
	public GameObject objIndicator;
	public bool isReverse;
	public float fuel_quantity;
	public float fuel_quantity_kg;
	public float[] dataTable;
	private Vector3 orgAngles;
	private float angle;
	private float targetAngle;
	private Transform t;
	public float UnitPerDash = 100f;
	public string RotateAxis = "Z";
	public float convFactor = 2.2f;

	private void Start()
	{
		this.t = this.objIndicator.transform;
		this.orgAngles = this.t.localEulerAngles;
	}

	private void Update()
	{
		// With 1000 fuel, density 0.8 and scale 1, this gives 800 kg. A convFactor of 2.2 makes
		// that 1760, which at UnitPerDash 100 falls between table entries 17 and 18.
		this.fuel_quantity_kg = this.simFuelConsump.currentIntFuel * this.simFuelConsump.fuelDensity * GlobalDifficulty.fuelConsumptionScale;
		this.fuel_quantity = this.fuel_quantity_kg * this.convFactor;
		this.targetAngle = this.getDataFromTable(this.fuel_quantity, this.dataTable);
		if (this.isReverse)
		{
			this.targetAngle = -this.targetAngle;
		}
		// Eases by a deltaTime fraction per frame, starting from an angle of zero.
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
