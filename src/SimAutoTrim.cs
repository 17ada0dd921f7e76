/*
 * Holds an elevator airfoil and a trim factor; both methods have empty bodies.
 */
using UnityEngine;

public class SimAutoTrim : MonoBehaviour {
	public SimAirfoil eleAirfoil;
    public float trimFactor;
	
	private void FixedUpdate()
    {
    }

    private void SetAutoTrimOffset(float _offset)
    {
    }
}
