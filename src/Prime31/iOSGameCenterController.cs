/*
 * Holds a single scene reference to a sign-in button object.
 */
using UnityEngine;
using Prime31;


namespace Prime31
{
	public class iOSGameCenterController : MonoBehaviour
	{
        public GameObject btnGameCenterSignIn;
    }
}
