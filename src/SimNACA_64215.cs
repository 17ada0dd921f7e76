/*
 * At Start, sends a drag table to setCd handlers on this object and its children, then one of two
 * lift tables to setCl and a factor to setEasyLiftFactor. The easy table and a factor of 1.25 are
 * used when the global easy flight model is on or isAlwaysEasy is set. Otherwise the hard table
 * and a factor of 1 are sent.
 */
using UnityEngine;

public class SimNACA_64215 : MonoBehaviour
{
    private float[] Cd ={0.231f, 0.231f, 0.231f, 0.231f, 0.231f, 0.252f, 0.261f, 0.259f, 0.249f, 0.233f, 0.211f, 0.186f,
        0.159f, 0.133f, 0.108f, 0.086f, 0.067f, 0.052f, 0.039f, 0.030f, 0.024f, 0.020f, 0.020f, 0.022f, 0.028f, 0.036f,
        0.046f, 0.058f, 0.073f, 0.089f, 0.108f, 0.128f, 0.151f, 0.176f, 0.202f, 0.227f, 0.249f, 0.267f, 0.281f, 0.288f,
        0.288f, 0.281f, 0.265f, 0.265f, 0.265f, 0.265f, 0.265f}; 

    private float[] Cl_Easy ={-1.066f, -1.066f, -1.066f, -1.066f, -1.191f, -1.278f, -1.332f, -1.335f, -1.352f, -1.325f,
        -1.277f, -1.210f, -1.126f, -1.029f, -0.924f, -0.816f, -0.707f, -0.595f, -0.481f, -0.365f, -0.246f, -0.125f,
        -0.001f, 0.122f, 0.243f, 0.362f, 0.478f, 0.592f, 0.704f, 0.814f, 0.921f, 1.026f, 1.129f, 1.230f, 1.323f, 1.400f,
        1.459f, 1.499f, 1.516f, 1.508f, 1.472f, 1.405f, 1.304f, 1.162f, 1.162f, 1.162f, 1.162f}; 

    /// <summary>
    /// Cl_Hard equals Cl_Easy in its middle entries, but its first eight and last eight are zero
    /// where Cl_Easy holds nonzero values.
    /// </summary>
    private float[] Cl_Hard ={0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, -1.352f, -1.325f, -1.277f, -1.210f, -1.126f, -1.029f,
        -0.924f, -0.816f, -0.707f, -0.595f, -0.481f, -0.365f, -0.246f, -0.125f, -0.001f, 0.122f, 0.243f, 0.362f, 0.478f,
        0.592f, 0.704f, 0.814f, 0.921f, 1.026f, 1.129f, 1.230f, 1.323f, 1.400f, 1.459f, 1.499f, 1.516f, 0f, 0f, 0f, 0f, 
        0f, 0f, 0f, 0f}; 

    public bool isAlwaysEasy;

    /// <summary>
    /// The table is chosen only once, in Start, so this has an effect only if it arrives before
    /// Start runs.
    /// </summary>
    void SetAIAircraft()
   {
        isAlwaysEasy = true;     
   }

    void Start()
    {
        BroadcastMessage("setCd", Cd);
		if(GlobalInput.easyFlightModel || isAlwaysEasy)
        {
			BroadcastMessage("setCl", Cl_Easy);
			BroadcastMessage ("setEasyLiftFactor", 1.25f);
        }
        else
        {
			BroadcastMessage("setCl", Cl_Hard);
			BroadcastMessage ("setEasyLiftFactor", 1f);
        }
    }

}
