using UnityEngine;

/// <summary>
/// Entry i of dataTable is the needle angle at i × UnitPerDash, added to the needle's starting
/// rotation.
/// </summary>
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
		// Negative differences read as 0, giving dataTable[0].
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
	/// 2500 with UnitPerDash 1000 gives data[2] + 0.5 × (data[3] − data[2]); past the last entry
	/// the angle holds.
	/// </summary>
	private float getDataFromTable(float speed, float[] data)
	{
		float num = speed / this.UnitPerDash;
		float index = (float)Mathf.CeilToInt(num) - 1f;
		float index2 = (float)Mathf.CeilToInt(num);
		float num2 = this.lookUp((int)index, data);
		float num3 = this.lookUp((int)index2, data);
		float num4 = num3 - num2;
		float num5 = num2 - num4 * index;
		return num4 * num + num5;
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
