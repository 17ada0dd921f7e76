/*
 * An empty Photon-networked component with no fields or methods.
 */
using UnityEngine;

public class AIGroundSyncNET : Photon.MonoBehaviour {

}
