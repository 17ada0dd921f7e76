/*
 * Holds a reference to a next home object and also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawGUIPath : MonoBehaviour {
	public GameObject nextHome;
}
