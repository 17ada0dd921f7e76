/*
 * Moves the rotating parts of an attitude indicator from the aircraft's bank and pitch angles and
 * its world heading. Each Update derives three angles, then writes each one into a single chosen
 * Euler component of its pivot and keeps that pivot's other two components. aircraft must be
 * assigned so that Start can cache its transform before Update reads it.
 */
using UnityEngine;

public class AHI_Improved : MonoBehaviour
{
    public SimAircraft aircraft;
    public float bankAngle;
    public float pitchAngle;
    public float yawAngle;
    public bool isPitchReverse;
    public bool isBankReverse;
    public bool isYawReverse;

    public Transform tPitchPivot; //縦回転ピッチ面
    public Transform tBankPivot;  //横回転バンク面
    public Transform tYawPivot;   //垂直回転ヨー面

    private Transform tAircraft;

    public string pitchAxis = "X";
    public string bankAxis = "Y";
    public string yawAxis = "Y";

    void Start()
    {
        tAircraft = aircraft.transform;
    }

    void Update()
    {
        // When a reverse flag is clear the aircraft value is negated, and setting the flag passes
        // it through unchanged. A 20 degree bank gives -20 by default and 20 when reversed.
        if (isBankReverse)
        {
            bankAngle = aircraft.bankAngle;
        }
        else
        {
            bankAngle = -aircraft.bankAngle;
        }

        if (isPitchReverse)
        {
            pitchAngle = aircraft.pitchAngle;
        }
        else
        {
            pitchAngle = -aircraft.pitchAngle;
        }

        // Heading comes from the world Y Euler angle, which Unity reports in 0 to 360, so the
        // unreversed value lies in -360 to 0. A heading of 90 gives -90.
        if (isYawReverse)
        {
            yawAngle = tAircraft.eulerAngles.y;
        }
        else
        {
            yawAngle = -tAircraft.eulerAngles.y;
        }

        // Only "X", "Y" and "Z" match, and the match is case-sensitive. Any other axis string
        // leaves the pivot as it is. The kept components are read back from localEulerAngles,
        // which Unity recomputes from the rotation, so they may not equal the values last written.
        switch (pitchAxis)
        {
            case "X":
                tPitchPivot.localEulerAngles = new Vector3(
                    pitchAngle,
                    tPitchPivot.localEulerAngles.y,
                    tPitchPivot.localEulerAngles.z);
                break;
            case "Y":
                tPitchPivot.localEulerAngles = new Vector3(
                    tPitchPivot.localEulerAngles.x,
                    pitchAngle,
                    tPitchPivot.localEulerAngles.z);
                break;
            case "Z":
                tPitchPivot.localEulerAngles = new Vector3(
                    tPitchPivot.localEulerAngles.x,
                    tPitchPivot.localEulerAngles.y,
                    pitchAngle);
                break;
        }

        switch (bankAxis)
        {
            case "X":
                tBankPivot.localEulerAngles = new Vector3(
                    bankAngle,
                    tBankPivot.localEulerAngles.y,
                    tBankPivot.localEulerAngles.z);
                break;
            case "Y":
                tBankPivot.localEulerAngles = new Vector3(
                    tBankPivot.localEulerAngles.x,
                    bankAngle,
                    tBankPivot.localEulerAngles.z);
                break;
            case "Z":
                tBankPivot.localEulerAngles = new Vector3(
                    tBankPivot.localEulerAngles.x,
                    tBankPivot.localEulerAngles.y,
                    bankAngle);
                break;
        }

        // The yaw pivot is optional: an unassigned Transform converts to false and yaw is skipped.
        // The pitch and bank pivots have no such check.
        if (tYawPivot)
        {
            switch (yawAxis)
            {
                case "X":
                    tYawPivot.localEulerAngles = new Vector3(
                        yawAngle,
                        tYawPivot.localEulerAngles.y,
                        tYawPivot.localEulerAngles.z);
                    break;
                case "Y":
                    tYawPivot.localEulerAngles = new Vector3(
                        tYawPivot.localEulerAngles.x,
                        yawAngle,
                        tYawPivot.localEulerAngles.z);
                    break;
                case "Z":
                    tYawPivot.localEulerAngles = new Vector3(
                       tYawPivot.localEulerAngles.x,
                       tYawPivot.localEulerAngles.y,
                       yawAngle);
                    break;
            }
        }

    }
}
