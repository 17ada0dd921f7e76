/*
 * Reflects an aircraft's visual state from messages. Gear up or down toggles the wheel colliders,
 * swaps the gear model objects and runs the gear animation. The afterburner object is switched on
 * or off, and hook messages drive the hook animation. Head rotation messages set a clamped target
 * that Update eases toward. Most references are checked before use, so unassigned pieces are
 * skipped.
 */
using UnityEngine;

public class StateObserverController : MonoBehaviour
{
    public float gearAnimationSpeed = 2.5f;
    public AnimationMixer animationMixer;
    public bool gearUp;

    public GameObject goLandingGearUp;
    public GameObject goLandingGearUp1;
    public GameObject goLandingGearDown;
    public GameObject goLandingGearDown1;
    public GameObject goAfterBurner;

    public Transform tPilotHeadPivot; // Pivot Transform in Pilot Canopy
    public Vector3 pilotHeadTargetRotation; // Opera directly
    private float x;
    private float y; // For transition calc
    public bool reverseHead;

    public WheelCollider[] wheelColliders;

    // Use this for initialization
    private void Start()
    {
    }

    private void LandingGearDown()
    {
        foreach (WheelCollider wc in wheelColliders)
        {
            if (wc)
            {
                wc.gameObject.SetActive(true);
            }
        }
        gearUp = false;
        if (goLandingGearUp)
        {
            goLandingGearUp.SetActive(false);
        }
        if (goLandingGearUp1)
        {
            goLandingGearUp1.SetActive(false);
        }
        if (goLandingGearDown)
        {
            goLandingGearDown.SetActive(true);
        }
        if (goLandingGearDown1)
        {
            goLandingGearDown1.SetActive(true);
        }
        if (animationMixer)
        {
            animationMixer.GearUp(false, gearAnimationSpeed);
        }
    }

    private void LandingGearUp()
    {
        foreach (WheelCollider wc in wheelColliders)
        {
            if (wc)
            {
                // Deactivating the wheel objects removes wheel contact while the gear is up.
                wc.gameObject.SetActive(false);
            }
        }

        gearUp = true;
        if (goLandingGearUp)
        {
            goLandingGearUp.SetActive(true);
        }
        if (goLandingGearUp1)
        {
            goLandingGearUp1.SetActive(true);
        }
        if (goLandingGearDown)
        {
            goLandingGearDown.SetActive(false);
        }
        if (goLandingGearDown1)
        {
            goLandingGearDown1.SetActive(false);
        }
        if (animationMixer)
        {
            animationMixer.GearUp(true, gearAnimationSpeed);
        }
    }

    private void AfterburnON()
    {
        if (goAfterBurner)
        {
            goAfterBurner.SetActive(true);
        }
    }

    private void AfterburnOFF()
    {
        if (goAfterBurner)
        {
            goAfterBurner.SetActive(false);
        }
    }

    private void RemoteHookUp(float animationSpeed)
    {
        if (animationMixer)
        {
            animationMixer.HookUp(false, animationSpeed);
        }
    }

    private void RemoteHookDown(float animationSpeed)
    {
        if (animationMixer)
        {
            animationMixer.HookUp(true, animationSpeed);
        }
    }

    private void UpdatePilotHeadRotation(Vector2 headRotation)
    {
        // Pitch is clamped to ±45 and yaw to ±90; (60, −120) becomes (45, −90).
        float hx = Mathf.Max(Mathf.Min(headRotation.x, 45), -45);
        float hy = Mathf.Max(Mathf.Min(headRotation.y, 90), -90);

        if (reverseHead)
        {
            // Adding 180 shifts the yaw range to 90..270, so −90 becomes 90.
            pilotHeadTargetRotation = new Vector3(hx, hy + 180, 0);
        }
        else
        {
            pilotHeadTargetRotation = new Vector3(hx, hy, 0);
        }
    }

    private void Update()
    {
        if (tPilotHeadPivot != null)
        {
            // Each frame closes deltaTime × 4 of the gap, about 6.7% at 60 fps. x and y are plain
            // floats, so no angle wrap-around happens.
            x = Mathf.Lerp(x, pilotHeadTargetRotation.x, Time.deltaTime * 4);
            y = Mathf.Lerp(y, pilotHeadTargetRotation.y, Time.deltaTime * 4);
            // Roll is always set to zero.
            tPilotHeadPivot.localEulerAngles = new Vector3(x, y, 0);
        }
    }
}
