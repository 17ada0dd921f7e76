/*
 * Shows airspeed on a needle and, outside Realistic mode, as a number whose colour flags a stall.
 * Start finds the touch-control panel fields, hides the speed panel in Realistic mode, and caches
 * the needle's starting rotation and the aircraft's SimAtmosphere. Each Update sets the needle,
 * then the text, its colour and the stall banner.
 */
#define MODIF

using UnityEngine;
using UnityEngine.UI;

public class ASI : MonoBehaviour
{
    public bool debug = false;
    public SimAircraft aircraft;
    public GameObject objIndicator;
    public bool isReverse;
    public float speed = 0;
    public float[] speedTable;
    private Transform t;
    private Vector3 orgAngles;
    private float angle;
    private Text txtSpd;
    private SimAtmosphere atm;

    public float UnitPerDash = 100;
    public string RotateAxis = "Z";
    public float convertionFactor = 1.9438444f;
    public string unit = "kts";

    // Use this for initialization
    void Start()
    {
        var touch = FindObjectOfType<AdvancedTouchControlController>();
        txtSpd = touch.textSPEED;
        touch.textSPEEDUnit.text = unit;
        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
        {
            touch.infoPanelSPEED.gameObject.SetActive(false);
        }
        t = objIndicator.transform;
        orgAngles = t.transform.localEulerAngles;
        atm = aircraft.gameObject.GetComponent<SimAtmosphere>();
    }

    // Update is called once per frame
    void Update()
    {
        SlowUpdate();
        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
            return;
        txtSpd.text = Mathf.RoundToInt(speed).ToString();

        // The text turns red when alpha is within 0.5 of maxAOA or forward airspeed is below
        // stallSpeed. The stall banner is shown only when altitudeAGL exceeds 15.
        if (aircraft.maxAOA - aircraft.alpha < .5f || aircraft.fwdAirspeed < aircraft.stallSpeed)
        {
            txtSpd.color = Color.red;
            if (aircraft.altitudeAGL > 15)
                TextStallController.show = true;
            else
                TextStallController.show = false;
        }
        else
        {
            txtSpd.color = Color.green;
            TextStallController.show = false;
        }
    }

    void SlowUpdate()
    {
    // The default factor converts metres per second to knots. density - 0.225 equals 1 at the
    // standard sea-level density of 1.225, so 100 m/s there reads 194.4 kts. Thinner air lowers
    // the reading, which reaches zero at a density of 0.225.
    speed = (float)aircraft.fwdAirspeed * convertionFactor*(atm.density-0.225f);

    angle = getSpeedFromTable(speed, speedTable);

    if (isReverse)
    {
        angle = -angle;
    }
    switch (RotateAxis)
    {
        case "X":
            t.localEulerAngles = new Vector3(
                 orgAngles.x + angle,
                 orgAngles.y,
                 orgAngles.z);
            break;
        case "Y":
            t.localEulerAngles = new Vector3(
                 orgAngles.x,
                 orgAngles.y + angle,
                 orgAngles.z);
            break;
        case "Z":
            t.localEulerAngles = new Vector3(
                 orgAngles.x,
                 orgAngles.y,
                 orgAngles.z + angle);
            break;
    }

}



/// <summary>
/// Interpolates linearly between the table entries around speed / UnitPerDash. lookUp clamps the
/// indices, so readings off either end hold the first or last entry, and an empty table throws.
/// </summary>
private float getSpeedFromTable(float speed,float[] data){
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
