/*
 * Shows angle of attack on a needle and plays a stall-warning sound. Each Update derives a clamped
 * angle of attack from the airfoil and starts or stops the AudioSource on this object. It then
 * eases the needle toward the matching angle on the chosen axis.
 */
using UnityEngine;

public class AOA : MonoBehaviour
{
    public SimAirfoil airfoil;
    public Transform tNeedle;
    public float minAOA;

    public float aoa;
    public bool isReverse;
    private float angle;

    public float maxAngle = 270;
    public float maxAOA = 30;
    public float maxStallAoa = 5;
    public string pivot = "Z";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // While airfoil drag is under 15 the reading is held at 0. Otherwise alpha is clamped to
        // the range minAOA to maxAOA.
        if (airfoil.drag < 15)
        {
            aoa = 0;
        }
        else
        {
            aoa = Mathf.Max(Mathf.Min(airfoil.alpha, maxAOA), minAOA);
        }

        if (aoa >= maxStallAoa)
        {
            // This needs an AudioSource on the same object. The isPlaying checks start the sound
            // once rather than restarting it every frame.
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            if (GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Stop();
            }
        }

        // maxAngle covers the whole range from minAOA to maxAOA. With minAOA 0 and the defaults,
        // 15 degrees gives 270 * 15 / 30 = 135. The sound is handled before the null-needle
        // return, so the warning still works without a needle.
        angle = maxAngle * (aoa / (maxAOA - minAOA));
        if (isReverse)
        {
            angle = -angle;
        }

        if(tNeedle == null)
        {
            return;
        }

        switch (pivot)
        {
            case "X":
                tNeedle.localEulerAngles = new Vector3(
                      Mathf.LerpAngle(tNeedle.localEulerAngles.x, angle, Time.deltaTime * 5),
                         tNeedle.localEulerAngles.y,
                         tNeedle.localEulerAngles.z);
                break;
            case "Y":
                tNeedle.localEulerAngles = new Vector3(
                     tNeedle.localEulerAngles.x,
                    Mathf.LerpAngle(tNeedle.localEulerAngles.y, angle, Time.deltaTime * 5),
                     tNeedle.localEulerAngles.z);
                break;
            case "Z":
                tNeedle.localEulerAngles = new Vector3(
                     tNeedle.localEulerAngles.x,
                     tNeedle.localEulerAngles.y,
                     Mathf.LerpAngle(tNeedle.localEulerAngles.z, angle, Time.deltaTime * 5));
                break;
        }
    }
}
