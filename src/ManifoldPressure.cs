/*
 * Drives a gauge needle from the engine's manifold pressure. Every 0.05 seconds, SlowUpdate scales
 * the pressure by conversionFactor and maps it to an angle by interpolating speedTable. It negates
 * the angle if isReverse is set and eases toward it. The result goes onto one local Euler axis,
 * keeping the other two from the starting pose.
 */
using UnityEngine;

public class ManifoldPressure : MonoBehaviour
{
	public SimTurbineEngine engine;
	public GameObject objIndicator;
	
	public bool isReverse;
	public float pressure;
	public float[] speedTable;
	public float UnitPerDash = 10.0f;
	
	public string RotateAxis = "Z";
	
	public float conversionFactor = 1.0f;
	
	private Transform t;
	private Vector3 orgAngles;
	
	private float angle;
	private float updatePeriod = 0.05f;
	private float temp;

	private void Start()
	{
		t = objIndicator.transform;
		orgAngles = t.transform.localEulerAngles;
		
		InvokeRepeating("SlowUpdate",0f, updatePeriod);
	}
	
	private void SlowUpdate()
	{
		angle = getSpeedFromTable(engine.pistonEngine_manifold_pressure * conversionFactor,speedTable );
		
		if(isReverse)
		{	
			angle = -angle;
		}
		
		// Each call moves temp a frame-time share of the way toward the target angle, which
		// smooths needle jumps.
		temp = Mathf.Lerp(temp, angle, Time.deltaTime);
		
		// An axis other than "X", "Y" or "Z" leaves the needle unmoved.
		switch (RotateAxis)
		{
		case "X":
			t.localEulerAngles = new Vector3(temp,orgAngles.y,orgAngles.z);
			break;
			
		case "Y":
			t.localEulerAngles = new Vector3(orgAngles.x,temp,orgAngles.z);
			break;
			
		case "Z":
			t.localEulerAngles = new Vector3(orgAngles.x,orgAngles.y,temp);
			break;
		}
		
		
	}
	
	private float getSpeedFromTable(float speed,float[] data)
	{
		//間の値を補間
		float f = speed / UnitPerDash;
		
		// speedTable holds one angle per UnitPerDash step. The result is low + diff * (f -
		// flowIndex): with UnitPerDash 10 and a reading of 25, f is 2.5, and the result lies
		// halfway between data[2] and data[3]. A whole f such as 2.0 returns data[2].
		float flowIndex = Mathf.CeilToInt(f)-1;
		float upperIndex = Mathf.CeilToInt(f);
		
		float low = lookUp((int)flowIndex,data);
		float upper = lookUp((int)upperIndex,data); 
		
		float diff = upper - low;
		
		float intercept = low - diff * flowIndex;
		
		return diff * f + intercept;
	}
	
	//下限上限を設定
	private float lookUp(int index , float[] data)
	{
		// Clamping both indices makes readings below zero return data[0] and readings past the
		// table return its last entry, because diff is then 0.
		if(index < 0)
		{
			index = 0;
		}
		
		if(index >= data.Length)
		{
			index = data.Length-1;
		}
		
		return data[index];
	}
}
