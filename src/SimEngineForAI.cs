/*
 * Pushes the Rigidbody along its forward axis on each physics step with maxThrust scaled by
 * throttleControl; for example, a throttle of 0.5 gives 5000.
 */
using UnityEngine;

public class SimEngineForAI : MonoBehaviour
{
    Transform t;
    public float maxThrust = 10000;
    public float throttleControl;
    // Use this for initialization
    void Start()
    {
        t = transform;
    }

    void FixedUpdate()
    {
        GetComponent<Rigidbody>().AddForceAtPosition((maxThrust * throttleControl) * t.forward, t.position);
    }
}
