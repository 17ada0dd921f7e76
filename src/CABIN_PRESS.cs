/*
 * Shows cabin altitude on a needle. Each Update scales the aircraft altitude by convFactor, caps
 * it at maintainCockpitAlt and records the fractional pressure difference. It then turns the
 * needle by an angle interpolated from dataTable, added to the needle's starting rotation.
 */
using UnityEngine;

public class CABIN_PRESS:MonoBehaviour{
	public SimAircraft simAircraft;
	public GameObject objIndicator;
	public bool isReverse;
	
	public float CockpitAltitude;
	private Transform t;
	
	public float[] dataTable;
	private Vector3 orgAngles;
	private float angle;
	
	public float UnitPerDash = 1000;
	public string RotateAxis = "Z";
	public float maintainCockpitAlt = 9000;
	public float pressureDiff;
	public float convFactor=1f;
	// Use this for initialization
	void Start () {
		t = objIndicator.transform;
		orgAngles = t.transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		CockpitAltitude = simAircraft.altitude*convFactor;
		if(CockpitAltitude>maintainCockpitAlt){
			CockpitAltitude = maintainCockpitAlt;
		}
		// This is the fraction of the altitude that the cabin does not follow. At 12000 with
		// convFactor 1, the cabin altitude is 9000 and the result is 0.25. At altitude 0 this
		// divides 0 by 0 and gives NaN.
		pressureDiff = (simAircraft.altitude - CockpitAltitude)/simAircraft.altitude;
		angle = getDataFromTable(CockpitAltitude,dataTable);
		
		if(isReverse){
			angle = - angle;
		}
		
		switch(RotateAxis){
		case "X":
			t.localEulerAngles = new Vector3(
			 orgAngles.x+angle,
			 orgAngles.y,
			 orgAngles.z);
			break;
		case "Y":
			t.localEulerAngles = new Vector3(
			 orgAngles.x,
			 orgAngles.y+angle,
			 orgAngles.z);
			break;
		case "Z":
			t.localEulerAngles = new Vector3(
			 orgAngles.x,
			 orgAngles.y,
			 orgAngles.z+angle);
			break;
		
		}
		
	}
	
	/// <summary>
	/// Entry i is the angle at i * UnitPerDash. Values are interpolated linearly and clamped at the
	/// table ends, and an empty table throws.
	/// </summary>
	private float getDataFromTable(float speed,float[] data){
	float i_spd = speed/UnitPerDash;
	float i_0 = Mathf.CeilToInt(i_spd)-1;
	float i_1 = Mathf.CeilToInt(i_spd);
	float spd0 = lookUp((int)i_0,data);
	float spd1 = lookUp((int)i_1,data);
	
	float kSpd = spd1-spd0;
	float spdSeg = spd0-kSpd*i_0;
	return kSpd*i_spd+spdSeg;
	}
	
	private float lookUp(int index,float[] data){
		if(index<0){
			index = 0;
		}
		if(index>=data.Length){
			index = data.Length-1;
		}
		return data[index];
	}
}
