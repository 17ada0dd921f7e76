/*
 * Activates enableTarget when a Trigger message reaches this object, for example from a waypoint
 * broadcast.
 */
using UnityEngine;

public class GOEnableOnEnable : MonoBehaviour {
	public GameObject enableTarget;
	
	private void Trigger () {
		enableTarget.SetActive (true);
	}
}
