/*
 * Switches the scene's touch control manager to static gun mode on wake.
 */
using UnityEngine;

public class SimGunnerControl : MonoBehaviour
{
    void Awake()
    {
        FindObjectOfType<BasicTouchControlManager>().SetControlMode(BasicTouchControlManager.ControlMode.STATIC_GUN);
    }
}
