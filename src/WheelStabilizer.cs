/*
 * Declares a MonoBehaviour with no fields or methods; it does nothing.
 */
using UnityEngine;

public class WheelStabilizer : MonoBehaviour 
{
	
}
