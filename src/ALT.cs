/*
 * Shows altitude on up to three rotating pointers and, outside Realistic mode, as a number in the
 * touch-control panel. Start finds that panel's text fields, hides the number in Realistic mode
 * and records each assigned pointer's starting rotation. Each Update recomputes the converted
 * altitude, turns the pointers, then writes the rounded value. An AdvancedTouchControlController
 * must exist in the scene when Start runs.
 */
#define MODIF

using UnityEngine;
using UnityEngine.UI;

public class ALT : MonoBehaviour
{
    public SimAircraft aircraft;
    public Transform indicator0000;
    public Transform indicator000;
    public Transform indicator00;
    public bool isReverse;
    public float alt = 0;

    private Text txtAlt;

    private Vector3 org00;
    private Vector3 org000;
    private Vector3 org0000;

    public string RotateAxis = "Z";
    public float updatePeriod = 0.025f;
    public float convertFactor = 3.28084f;
    public float displayConvertFactor = 1f;
    public string unit = "ft";

    // Use this for initialization
    void Start()
    {
        var touch = FindObjectOfType<AdvancedTouchControlController>();
        txtAlt = touch.textALT;
        touch.textALTUnit.text = unit;
        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
        {
            txtAlt.gameObject.SetActive(false);
        }

        // The starting angles are kept so that each frame replaces only the rotating axis and
        // leaves the other two as placed. Unassigned pointers are skipped here and in SlowUpdate.
        if (indicator00)
        {
            org00 = indicator00.transform.localEulerAngles;
        }
        if (indicator000)
        {
            org000 = indicator000.transform.localEulerAngles;
        }
        if (indicator0000)
        {
            org0000 = indicator0000.transform.localEulerAngles;
        }
    }

    // Update is called once per frame
    void Update()
    {
        SlowUpdate();
        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
            return;
        // The shown number is alt times displayConvertFactor, rounded to the nearest integer. alt
        // is already in the unit set by convertFactor, which by default turns metres into feet.
        txtAlt.text = Mathf.RoundToInt(alt * displayConvertFactor).ToString();
    }

    void SlowUpdate()
    {
        alt = aircraft.altitude * convertFactor;

        //10000
        float ang0 = 360 * (alt / 100000);
        //1000の桁
        int msd = (int)(alt / 10000);
        // The pointers turn once per 100000, 10000 and 1000 units. For alt 12345, ang0 is 44.44,
        // the 10000-remainder 2345 gives ang00 84.42, and the 1000-remainder 345 gives ang000
        // 124.2. The int cast truncates toward zero, so below zero the remainders stay negative:
        // alt -500 gives ang000 -180.
        float ang00 = 360 * ((alt - msd * 10000) / 10000);
        //100の桁
        msd = (int)(alt / 1000);
        float ang000 = 360 * ((alt - msd * 1000) / 1000);

        // isReverse negates all three angles. The switch below writes the negated angle, so the
        // pointers turn in the negative direction about their axis when the flag is clear and in
        // the positive direction when it is set.
        if (isReverse)
        {
            ang000 = -ang000;
        }
        if (isReverse)
        {
            ang00 = -ang00;
        }
        if (isReverse)
        {
            ang0 = -ang0;
        }
        // indicator0000 takes ang0, indicator000 takes ang00 and indicator00 takes ang000. An axis
        // string other than "X", "Y" or "Z" leaves every pointer unchanged.
        switch (RotateAxis)
        {
            case "X":
                if (indicator0000)
                {
                    indicator0000.localEulerAngles = new Vector3(-ang0,
                    org0000.y,
                    org0000.z);
                }
                if (indicator000)
                {
                    indicator000.localEulerAngles = new Vector3(-ang00,
                    org000.y,
                    org000.z);
                }
                if (indicator00)
                {
                    indicator00.localEulerAngles = new Vector3(-ang000,
                   org00.y,
                   org00.z);
                }
                break;
            case "Y":
                if (indicator0000)
                {
                    indicator0000.localEulerAngles = new Vector3(org0000.x,
                    -ang0,
                    org0000.z);
                }
                if (indicator000)
                {
                    indicator000.localEulerAngles = new Vector3(org000.x,
                    -ang00,
                    org000.z);
                }
                if (indicator00)
                {
                    indicator00.localEulerAngles = new Vector3(org00.x,
                   -ang000,
                   org00.z);
                }

                break;
            case "Z":
                if (indicator0000)
                {
                    indicator0000.localEulerAngles = new Vector3(org0000.x,
                    org0000.y,
                    -ang0);
                }
                if (indicator000)
                {
                    indicator000.localEulerAngles = new Vector3(org000.x,
                    org000.y,
                    -ang00);
                }
                if (indicator00)
                {
                    indicator00.localEulerAngles = new Vector3(org00.x,
                   org00.y,
                   -ang000);
                }
                break;
        }

    }
}
