/*
 * Aims a set of guns at a common point ahead and resizes the optical sight to match.
 * _SetGunConvergence zeroes each gun's local rotation and sets the radar range. It then moves the
 * aim point tGunAim to the given distance and turns the guns toward it; above convDistParalle, the
 * guns keep their zero rotation and fire parallel. Start applies the default distance only when a
 * gunsight radar is assigned, and reports that distance upward thirty seconds later.
 */
using UnityEngine;

public class SimGunConvergence : MonoBehaviour
{
    public static float convDistParalle = 1500;
    public static float convergenceDistance_m = 750;

    public Transform tGunAim;
    public Transform tOpticalGunSight;

    public SimMachineGun[] simGuns;
    public SimRadar gunsightRadar;

    // Use this for initialization
    void Start()
    {
        if (gunsightRadar)
        {
            _SetGunConvergence(convergenceDistance_m);

            Invoke("LateStart", 30);
        }
    }

    void LateStart()
    {
        SendMessageUpwards("SetGunConvergence", convergenceDistance_m, SendMessageOptions.RequireReceiver);
    }

    void _SetGunConvergence(float _distance)
    {
        for (int i = 0;i < simGuns.Length;i++){
            simGuns[i].transform.localEulerAngles = Vector3.zero;
        }

        Debug.Log(" Set convergenceDistance_m : " + _distance);
        if (gunsightRadar)
        {
            gunsightRadar.radarRange = _distance;
        }

        // For example, 750 is within 1500, so the guns meet at 750. A value of 2000 places the aim
        // point at 1000, the guns stay parallel, and the radar keeps 2000.
        if (_distance <= convDistParalle){
            // This call must run before tGunAim moves, because the scale factor is read from its
            // current depth.
            AdjustGunOpticalSightScale(_distance);

            tGunAim.transform.localPosition = new Vector3(tGunAim.transform.localPosition.x, tGunAim.transform.localPosition.y, _distance);

            for (int i = 0; i < simGuns.Length; i++){
                simGuns[i].transform.LookAt(tGunAim);
            }
        }else{
            _distance = 1000;
            AdjustGunOpticalSightScale(_distance);
            tGunAim.transform.localPosition = new Vector3(tGunAim.transform.localPosition.x, tGunAim.transform.localPosition.y, _distance);
            return;
        }
    }

    void AdjustGunOpticalSightScale(float _distance)
    {
        // The factor is the ratio of the new aim depth to the current one: moving from 500 to 750
        // scales the sight by 1.5.
        float scaleFactor = _distance / tGunAim.localPosition.z;

        if (tOpticalGunSight)
        {
            tOpticalGunSight.localScale = new Vector3(tOpticalGunSight.localScale.x * scaleFactor, tOpticalGunSight.localScale.y * scaleFactor, tOpticalGunSight.localScale.z * scaleFactor);
        }
    }
}
