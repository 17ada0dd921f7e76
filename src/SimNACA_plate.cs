/*
 * At Start, sends one drag table and one lift table to the setCd and setCl handlers on this object
 * and its children. It then repeats both broadcasts for each airfoil in extAirfoils, so those
 * separate objects get the same tables.
 */
using UnityEngine;

public class SimNACA_plate : MonoBehaviour
{
    public SimAirfoil[] extAirfoils;
    private float[] Cd ={0.264f, 0.264f, 0.264f, 0.264f, 0.271f, 0.274f, 0.272f, 0.264f, 0.251f, 0.235f, 0.214f, 0.191f,
        0.166f, 0.141f, 0.117f, 0.095f, 0.075f, 0.058f, 0.043f, 0.030f, 0.021f, 0.014f, 0.010f, 0.009f, 0.011f, 0.016f,
        0.023f, 0.034f, 0.047f, 0.063f, 0.081f, 0.102f, 0.125f, 0.150f, 0.176f, 0.201f, 0.224f, 0.245f, 0.262f, 0.275f,
        0.283f, 0.285f, 0.282f, 0.275f, 0.275f, 0.275f, 0.275f}; 

    /// <summary>
    /// The lift table mirrors itself about its middle entry, which is zero, with the signs reversed
    /// on each side.
    /// </summary>
    private float[] Cl ={-0.989f, -0.989f, -0.989f, -0.989f, -1.109f, -1.194f, -1.249f, -1.275f, -1.278f, -1.258f, -1.218f,
        -1.160f, -1.089f, -1.003f, -0.911f, -0.817f, -0.721f, -0.624f, -0.524f, -0.423f, -0.320f, -0.215f, -0.108f, 0f,
        0.108f, 0.215f, 0.320f, 0.423f, 0.524f, 0.624f, 0.721f, 0.817f, 0.911f, 1.003f, 1.089f, 1.160f, 1.218f, 1.258f,
        1.278f, 1.275f, 1.249f, 1.194f, 1.109f, 0.989f, 0.989f, 0.989f, 0.989f}; 

    void Start()
    {
        BroadcastMessage("setCd", Cd);
        BroadcastMessage("setCl", Cl);
        foreach (SimAirfoil a in extAirfoils)
        {
            // Each of these broadcasts reaches that airfoil's own object and its children.
            a.BroadcastMessage("setCd", Cd);
            a.BroadcastMessage("setCl", Cl);
        }

    }
}
