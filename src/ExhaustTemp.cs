using UnityEngine;

/// <summary>
/// The needle angle is added to the starting rotation on RotateAxis; any other axis string leaves
/// the needle still.
/// </summary>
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
	/// Entry i is the angle at i × UnitPerDash, so 1050 at 100 per dash lands halfway between
	/// data[10] and data[11]; out-of-range values hold the end entries.
	/// </summary>
	private float getTempFromTable(float speed, float[] data)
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
