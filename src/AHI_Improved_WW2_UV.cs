/*
 * Drives an attitude indicator that shows pitch by scrolling the texture on a disc, and bank and
 * heading by rotating pivots. Each Update clamps the aircraft pitch and turns it into a vertical
 * texture offset. It then writes bank and heading into one chosen Euler component of their pivots.
 * aircraft must be assigned for Start to cache its transform.
 */
using UnityEngine;

public class AHI_Improved_WW2_UV : MonoBehaviour
{
    public SimAircraft aircraft;
    public float bankAngle; //バンク角（度）
    public float pitchAngle;//ピッチ角（度）
    public float yawAngle; //ヨー角（度）
    public bool isBankReverse; //バンク角方向を逆転するか
    public bool isYawReverse;//ヨー角方向を逆転するか

    public Renderer renDisc;
    public Transform tBankPivot;  //横回転バンク面
    public Transform tYawPivot;   //垂直回転ヨー面

    public float pitchSense = -0.0015f;
    public float pitchAngleLimit = 45.0f;
    public string bankAxis = "Z";
    public string yawAxis = "Y";

    private Transform tAircraft;

    void Start()
    {
        tAircraft = aircraft.transform;
    }

    void Update()
    {
        if (isBankReverse)
        {
            bankAngle = aircraft.bankAngle;
        }
        else
        {
            bankAngle = -aircraft.bankAngle;
        }

        // Pitch is clamped to plus or minus pitchAngleLimit, so the texture stops scrolling beyond
        // that angle. At the default limit of 45, a pitch of 60 degrees is held at 45.
        pitchAngle = Mathf.Min(Mathf.Max(aircraft.pitchAngle, -pitchAngleLimit), pitchAngleLimit);

        if (isYawReverse)
        {
            yawAngle = tAircraft.eulerAngles.y;
        }
        else
        {
            yawAngle = -tAircraft.eulerAngles.y;
        }

        // The offset is pitch times pitchSense, with X fixed at 0. At the default -0.0015, 45
        // degrees gives -0.0675. Reading Renderer.material gives this renderer its own material
        // instance, so other objects sharing the material do not scroll with it.
        renDisc.material.SetTextureOffset("_MainTex", new Vector2(0.0f, pitchAngle * pitchSense));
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

        // The yaw pivot is optional. An axis string other than "X", "Y" or "Z" leaves it
        // unchanged.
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
