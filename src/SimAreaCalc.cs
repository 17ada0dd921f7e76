/*
 * Holds vertical and horizontal airfoil and box collider references; its edit-mode Update runs no
 * code.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SimAreaCalc : MonoBehaviour {
	public SimAirfoil verAirfoil,horAirfoil;
	public BoxCollider coll;
	
    private void Update()
    {
    }

}
