/*
 * Breaks off landing gear on a hard collision. For each contact whose collider carries an
 * AutoChild, it deactivates that AutoChild's target parent if the whole body is moving faster than
 * maxBreakSpeed.
 */
using UnityEngine;

public class SimLandingGearDamage : MonoBehaviour
{
    public float maxBreakSpeed = 65;

    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            AutoChild ac = contact.thisCollider.GetComponent<AutoChild>();
            if (ac != null)
            {
                // This uses the body's own speed, not the relative speed of the impact: at 70
                // against a limit of 65, the gear breaks.
                float _gndspeed = GetComponent<Rigidbody>().velocity.magnitude;
                if (_gndspeed > maxBreakSpeed)
                {
                    ac.targetParent.gameObject.SetActive(false);
                }
            }
        }
    }
}
