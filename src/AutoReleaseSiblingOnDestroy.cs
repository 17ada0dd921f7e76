/*
 * Defines an OnDestroy handler with an empty body, so destroying the object runs no code here.
 */
using UnityEngine;

public class AutoReleaseSiblingOnDestroy : MonoBehaviour {
	void OnDestroy(){
	}
}
