/*
 * Drives an attitude indicator whose horizon part slides for pitch instead of rotating. Each
 * Update reads bank and pitch from the aircraft and heading from its transform. It moves the pitch
 * pivot along one local axis, then rotates the bank pivot and the optional yaw pivot about one
 * chosen Euler component each, keeping their other components. aircraft must be assigned so Start
 * can cache its transform.
 */
using UnityEngine;

public class AHI_Improved_WW2 : MonoBehaviour
{
    public SimAircraft aircraft;
    public float bankAngle; //バンク角（度）
    public float pitchAngle;//ピッチ角（度）
    public float yawAngle; //ヨー角（度）
    public bool isBankReverse; //バンク角方向を逆転するか
    public bool isYawReverse;//ヨー角方向を逆転するか

    public Transform tPitchPivot; //縦回転ピッチ面
    public Transform tBankPivot;  //横回転バンク面
    public Transform tYawPivot;   //垂直回転ヨー面

    public float pitchSense = 0.01f;
    public string pitchAxis = "Y";
    public string bankAxis = "Z";
    public string yawAxis = "Y";

    private Transform tAircraft;

    // Use this for initialization
    void Start()
    {
        tAircraft = aircraft.transform;
    }

    // Update is called once per frame
    void Update()
    {
        // The reverse flag keeps the aircraft's sign, and the default negates it, so a 15 degree
        // bank becomes -15 unless isBankReverse is set.
        if (isBankReverse)
        {
            bankAngle = aircraft.bankAngle;
        }
        else
        {
            bankAngle = -aircraft.bankAngle;
        }

        // Pitch keeps the aircraft's sign. Only the sign of pitchSense decides which way the pivot
        // slides.
        pitchAngle = aircraft.pitchAngle;

        // Unity reports eulerAngles.y in 0 to 360, so without the flag a heading of 270 becomes
        // -270.
        if (isYawReverse)
        {
            yawAngle = tAircraft.eulerAngles.y;
        }
        else
        {
            yawAngle = -tAircraft.eulerAngles.y;
        }

        // The pitch pivot is positioned, not rotated. The chosen axis gets pitchAngle * pitchSense
        // and the other two are set to 0, so 10 degrees at the default 0.01 on "Y" places it at
        // (0, 0.1, 0). An axis string other than "X", "Y" or "Z" leaves it where it is.
        switch (pitchAxis)
        {
            case "X":
                tPitchPivot.localPosition = new Vector3(
                    pitchAngle * pitchSense,
                    0.0f,
                    0.0f);
                break;
            case "Y":
                tPitchPivot.localPosition = new Vector3(
                    0.0f,
                    pitchAngle * pitchSense,
                    0.0f);
                break;
            case "Z":
                tPitchPivot.localPosition = new Vector3(
                    0.0f,
                    0.0f,
                    pitchAngle * pitchSense);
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

        // Yaw is optional and is skipped when no pivot is assigned. An unmatched yawAxis also
        // leaves the pivot unchanged.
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
