/*
 * Detects a hard hit on this body through a breakable joint, then runs a one-time destruction
 * sequence. Awake hangs a 1 kg child body on a FixedJoint attached to this Rigidbody, and
 * LateStart gives that joint a finite break force three seconds later. When the joint breaks,
 * Update sees that it is gone and calls ExecuteExplode. That method strips the collider and aiming
 * children, removes the camera pivots and notifies other objects by message.
 */
using UnityEngine;

public class SimDamageExplode : MonoBehaviour
{
    FixedJoint joint;
    Transform tFMeter;
    public bool isExploded;

    private void Awake()
    {
        //Custom force detection
        tFMeter = new GameObject().transform;
        tFMeter.name = "tFMeter";
        tFMeter.parent = transform;
        tFMeter.localPosition = Vector3.zero;
        tFMeter.gameObject.AddComponent<Rigidbody>().mass = 1;
        joint = tFMeter.gameObject.AddComponent<FixedJoint>();
        joint.connectedBody = GetComponent<Rigidbody>();

        // Until LateStart runs, the joint keeps Unity's default infinite break force, so nothing
        // in the first three seconds can trigger an explosion.
        Invoke("LateStart", 3f);
    }

    void SetSide(int _mySide) //for PhotonNetworkObject.cs
    {

    }

    void LateStart()
    {
        joint.breakForce = 1000;
    }

    public bool test = false;
    public bool testRepair = false;
    void Update()
    {
        // && binds tighter than ||, so test forces an explosion even after isExploded is set; the
        // guard in ExecuteExplode then makes that call do nothing.
        if (joint == null&&!isExploded || test == true)
        {
            test = false;
            Debug.Log("Explode due to hit detected");
            ExecuteExplode();
        }

        if (testRepair)
        {
            testRepair = false;
            BroadcastMessage("RePair", SendMessageOptions.DontRequireReceiver);
        }
    }



    void ExecuteExplode()
    {
        // This guard limits the sequence to one run per object, however many triggers arrive.
        if (isExploded)
        {
            return;
        }
        isExploded = true;

        Destroy(gameObject.GetComponent<Collider>());
        Transform t2 = transform.Find("AimSpot");
        if (t2)
        {
            Destroy(t2.gameObject);
        }
        Transform t3 = transform.Find("GunsightController");
        if (t3)
        {
            Destroy(t3.gameObject);
        }
        GameObject fingerFlightCtrlGO = GameObject.FindGameObjectWithTag("FlightEnvironment");
        fingerFlightCtrlGO.BroadcastMessage("PlayerDestroyed",SendMessageOptions.DontRequireReceiver);

        GameObject camPivot1 = GameObject.FindGameObjectWithTag("CamPivot1");
        if (camPivot1)
        {
            Destroy(camPivot1);
        }
        GameObject camPivot2 = GameObject.FindGameObjectWithTag("CamPivot2");
        if (camPivot2)
        {
            Destroy(camPivot2);
        }
        GameObject camPivot3 = GameObject.FindGameObjectWithTag("CamPivot3");
        if (camPivot3)
        {
            Destroy(camPivot3);
        }

        if (tFMeter)
        {
            Destroy(tFMeter.gameObject);
        }
        BroadcastMessage("Explode", SendMessageOptions.DontRequireReceiver);

        //For Kill detection
        this.SendMessageUpwards("Explode_REMOTE");
        BroadcastMessage("ReportDeath", SendMessageOptions.DontRequireReceiver);
    }
}
