/*
 * Holds references to a UI camera, a HUD object and a player object; it defines no methods.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour {

    public Camera uiCamera;
    public GameObject goHUDs;

    GameObject player;
}
