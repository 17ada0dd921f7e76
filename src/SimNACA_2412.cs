/*
 * Holds one drag table, Cd, and one lift table, Cl, each with 47 entries. In Start it broadcasts
 * them to the setCd and setCl handlers on this object and its children.
 */
using UnityEngine;

public class SimNACA_2412 : MonoBehaviour
{
    private float[] Cd = {  0, 0.08f, 0.150f, 0.197f, 0.224f, 0.240f, 0.244f, 0.239f, 0.226f, 0.208f, 0.185f, 0.159f, 
        0.133f, 0.108f, 0.084f, 0.064f, 0.047f, 0.034f, 0.023f, 0.016f, 0.013f, 0.012f, 0.015f, 0.020f, 0.028f, 0.039f, 
        0.052f, 0.067f, 0.084f , 0.103f, 0.124f, 0.147f, 0.173f, 0.201f, 0.230f, 0.257f, 0.281f, 0.301f, 0.316f, 0.325f, 
        0.326f, 0.320f, 0.306f, 0.284f, 0.230f, 0.130f, 0};

    private float[] Cl = {0, -0.6f, -0.850f, -0.993f, -1.107f, -1.185f, -1.230f, -1.247f, -1.238f, -1.206f, -1.154f, -1.084f, 
        -0.998f, -0.900f, -0.795f, -0.687f, -0.578f, -0.466f, -0.352f, -0.235f, -0.117f, 0.003f, 0.124f, 0.243f, 0.359f, 
        0.473f, 0.585f, 0.694f, 0.801f, 0.907f, 1.010f, 1.111f, 1.210f, 1.306f, 1.395f, 1.468f, 1.523f, 1.557f, 1.569f, 
        1.556f, 1.514f, 1.442f, 1.335f, 1.188f, 1.0f, 0.6f, 0}; 

    void Start()
    {
        // No DontRequireReceiver option is passed, so Unity reports an error if no component here
        // or below has setCd or setCl.
        BroadcastMessage("setCd", Cd);
        BroadcastMessage("setCl", Cl);
    }

}
