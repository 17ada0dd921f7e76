/*
- this script create a cross referenced link between rigid objects
*/
using UnityEngine;

/// <summary>
/// Holds the Rigidbody linked to this object, assigned in the Inspector.
/// </summary>
public class RigidCrossRef : MonoBehaviour {

	public Rigidbody targetRigid;


}
