/*
 * Turns one altimeter needle through a table of angles indexed by altitude. Each Update converts
 * the aircraft altitude, interpolates a needle angle from altTable, and adds it to the needle's
 * starting rotation about the chosen axis.
 */
using UnityEngine;

public class ALT2 : MonoBehaviour
{
    public SimAircraft aircraft;

    public bool isReverse;
    public float alt = 0;

    public Transform tNeedle;

    public float[] altTable;

    private float angle;
    private Transform t;
    private Vector3 orgAngles;

    public string RotateAxis = "Z";
    public float convertFactor = 3.28084f; // m to ft
    public float updatePeriod = 0.1f;
    public float UnitPerDash = 100;

    void Start()
    {
        t = tNeedle.transform;
        orgAngles = t.transform.localEulerAngles;
    }


    void Update()
    {

        alt = aircraft.altitude * convertFactor;

        angle = getSpeedFromTable(alt, altTable);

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
    /// Entry i of the table is the angle at i * UnitPerDash, and the result is a straight line
    /// through the two neighbouring entries. At 250 with 100 per entry, entries 2 and 3 are used
    /// and the angle is halfway between them. At exactly 200, entries 1 and 2 are used and the
    /// result is entry 2.
    /// </summary>
    private float getSpeedFromTable(float speed, float[] data)
    {
        float i_spd = speed / UnitPerDash;
        float i_0 = Mathf.CeilToInt(i_spd) - 1;
        float i_1 = Mathf.CeilToInt(i_spd);
        float spd0 = lookUp((int)i_0, data);
        float spd1 = lookUp((int)i_1, data);

        float kSpd = spd1 - spd0;
        float spdSeg = spd0 - kSpd * i_0;
        return kSpd * i_spd + spdSeg;


    }

    /// <summary>
    /// Clamps the index into the table. Values below zero read the first entry and values past the
    /// end read the last, which makes the interpolated line flat there. An empty table throws
    /// IndexOutOfRangeException.
    /// </summary>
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
