/*
 * When Start runs, broadcasts one fixed drag table and one fixed lift table to the setCd and setCl
 * handlers on this object and its children. There is no easy or hard variant.
 */
using UnityEngine;

public class SimNACA_TsAGI_S12 : MonoBehaviour
{
    private float[] Cd = { 0.25154f, 0.22856f, 0.21304f, 0.19137f, 0.17480f, 0.162400f, 0.14504f, 0.13269f, 0.11963f,
        0.10787f, 0.13225f, 0.11389f, 0.09609f, 0.08461f, 0.07229f, 0.06114f, 0.05144f, 0.04508f, 0.03953f, 0.03811f,
        0.03153f, 0.02841f, 0.00756f, 0.00447f, 0.00484f, 0.00533f, 0.030f, 0.03399f, 0.04159f, 0.04297f, 0.04861f,
        0.05692f, 0.06457f, 0.076260f, 0.09004f, 0.10453f, 0.11921f, 0.13615f, 0.15872f, 0.18094f, 0.14593f, 0.15819f,
        0.17356f, 0.19090f, 0.20986f, 0.22765f, 0.24405f}; 
     private float[] Cl = {-0.0150f, -0.0170f, -0.0190f, -0.0220f, -0.02500f, -0.0300f, -0.03500f, -0.0410f, -0.0490f,
         -0.0590f, -0.0710f, -0.08800f, -0.1090f, -0.1360f,  -0.17100f, -0.2130f, -0.2580f, -0.29800f, -0.3160f,
         -0.2790f, -0.2420f, -0.16200f, -0.09300f, 0.019f, 0.13f, 0.24200f, 0.2810f, 0.3530f, 0.3950f, 0.3940f,
         0.3550f, 0.29800f, 0.24f, 0.1900f, 0.15f, 0.11900f, 0.09500f, 0.0770f, 0.0630f, 0.05200f,  0.04400f,
         0.03700f, 0.0310f, 0.0270f, 0.02300f, 0.02000f, 0.018f}; 

    void Start()
    {
        // Drag is sent before lift. Each broadcast reaches every component here or below with the
        // matching method name.
        BroadcastMessage("setCd", Cd);
        BroadcastMessage("setCl", Cl);
    }


}
