/*
 * Turns a radar-altimeter needle from the aircraft's height above ground. Each Update converts
 * altitudeAGL with convFactor, maps it through altTable and adds the result to the needle's
 * starting rotation on the chosen axis. An axis string other than "X", "Y" or "Z" leaves the
 * needle in place.
 */
using UnityEngine;

public class ALT_RDR : MonoBehaviour
{
    public SimAircraft aircraft;
    public GameObject objIndicator;
    public bool isReverse;

    private Transform t;
    public float alt = 0;
    public float[] altTable;
    private Vector3 orgAngles;
    private float angle;

    public float UnitPerDash = 100;
    public string RotateAxis = "Z";
    public float convFactor = 3.28084f;

    // Use this for initialization
    void Start()
    {
        t = objIndicator.transform;
        orgAngles = t.transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        alt = aircraft.altitudeAGL * convFactor;

        angle = getAltFromTable(alt, altTable);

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
    /// Each table entry is the angle at a multiple of UnitPerDash, and the result interpolates
    /// linearly between the entries on either side of alt / UnitPerDash. At 1050 with 100 per
    /// entry, the index is 10.5, so entries 10 and 11 are used and the result lies halfway between
    /// them.
    /// </summary>
    private float getAltFromTable(float alt, float[] data)
    {
        float i_alt = alt / UnitPerDash;
        float i_0 = Mathf.CeilToInt(i_alt) - 1;
        float i_1 = Mathf.CeilToInt(i_alt);
        float alt0 = lookUp((int)i_0, data);
        float alt1 = lookUp((int)i_1, data);

        float kAlt = alt1 - alt0;
        float altSeg = alt0 - kAlt * i_0;
        return kAlt * i_alt + altSeg;
    }

    /// <summary>
    /// Indices are clamped, so heights below zero read the first entry and heights beyond the table
    /// read the last. An empty table throws IndexOutOfRangeException.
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
