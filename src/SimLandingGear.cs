/*
 * Raises and lowers the landing gear of one aircraft. A tap from the touch controller reaches
 * TouchTap, which checks airspeed and broadcasts ToggleGear. ToggleGear plays the gear animation,
 * notifies parent and child objects, plays a sound and tints the tap button green, yellow or red.
 * gearDown holds the current state, and inprogress holds back another raise until the wait ends.
 * InitialStateSync only reports the state upward, and LandingGearFailed hides the gear objects.
 */
using UnityEngine;
using System.Collections;

public class SimLandingGear : MonoBehaviour
{
    public AnimationMixer animationMixer;
    public bool isAI;
    public AudioSource gearSoundSource;
    public AudioClip gearUpClip;
    public AudioClip gearDownClip;
    public bool gearDown = true;
    public float animationSpeed = 3.0f;
    public GameObject[] gearGOs;
    public SimAircraftHookControl simAircraftHook;

    bool inprogress = false;

    #region private status variable

    UnityEngine.UI.Image tapGearImage;

    StatTextManager statsText;

    float maxLandingGearSpeed = 100.0f;


    #endregion

    /// <summary>
    /// Start reads isAI once, so this must arrive before Start to stop an AI aircraft from taking
    /// over the touch gear button.
    /// </summary>
    void SetAIAircraft()
    {
        isAI = true;
    }

    // Use this for initialization
    void Start()
    {
        statsText = FindObjectOfType<StatTextManager>();

        if (!isAI)
        {
            FindObjectOfType<AdvancedTouchControlController>().goLandingGear = this.gameObject;
            FindObjectOfType<AdvancedTouchControlController>().EnableTapLandingGear(true);
            tapGearImage = FindObjectOfType<AdvancedTouchControlController>().buttonGear.GetComponent<UnityEngine.UI.Image>();
            // Green marks gear down, which matches the default gearDown of true.
            tapGearImage.color = Color.green;
        }
    }

    void TouchTap(string source)
    {
        switch (source)
        {
            case "tapGear":

                // Only lowering is blocked at speed. With the limit at 100, an airspeed of 120
                // with the gear up gives the warning, while 120 with the gear down still raises
                // it.
                if (animationMixer.aircraft.fwdAirspeed >= maxLandingGearSpeed && !gearDown)
                {
                    if (!GlobalNetwork.isNoHUD && !isAI)
                    {
                        statsText.AddText("Exceed undercarriage speed.");
                    }
                }
                else
                {
                    // BroadcastMessage reaches ToggleGear on every component of this object and
                    // its children that has the method.
                    BroadcastMessage("ToggleGear");
                }

                break;
        }
    }

    public IEnumerator ToggleGear()
    {
        if (!isAI)
        {
            Camera.main.BroadcastMessage("ShakeCameraIn3Second", 0.001f, SendMessageOptions.DontRequireReceiver);
        }

        if (gearDown && !inprogress)
        {
            // Only the raising path sets inprogress, so it holds back further toggles only while
            // the gear is going up.
            inprogress = true;
            animationMixer.GearUp(status: true, speed: animationSpeed);
            SendMessageUpwards("LandingGearUp", SendMessageOptions.DontRequireReceiver);
            BroadcastMessage("LandingGearUp", SendMessageOptions.DontRequireReceiver);
            statsText.AddText("Landing gear up");
            gearDown = false;
            //audio
            if (gearSoundSource)
            {
                gearSoundSource.PlayOneShot(gearUpClip);
            }
            if (tapGearImage)
            {
                tapGearImage.color = Color.yellow;
            }

            // The button stays yellow for 10 / animationSpeed seconds, which is about 3.3 s at the
            // default of 3.
            yield return new WaitForSeconds(10.0f / animationSpeed);
            if (tapGearImage)
            {
                tapGearImage.color = Color.red;
            }

            inprogress = false;
            // Once the gear is up, a lowered hook is toggled as well.
            if (simAircraftHook && simAircraftHook.hookDown)
            {
                simAircraftHook.BroadcastMessage("ToggleHook");
            }

        }
        else if (!gearDown && !inprogress)
        {
            animationMixer.GearUp(status: false, speed: animationSpeed);
            SendMessageUpwards("LandingGearDown", SendMessageOptions.DontRequireReceiver);
            BroadcastMessage("LandingGearDown");
            statsText.AddText("Landing gear down");
            gearDown = true;

            if (gearSoundSource)
            {
                gearSoundSource.PlayOneShot(gearDownClip);
            }
            if (tapGearImage)
            {
                tapGearImage.color = Color.yellow;
            }

            yield return new WaitForSeconds(10.0f / animationSpeed);
            if (tapGearImage)
            {
                tapGearImage.color = Color.green;
            }
        }
    }

    /// <summary>
    /// Reports the current gear state to this object and its ancestors, with no animation, sound or
    /// button change.
    /// </summary>
    void InitialStateSync()
    {
        if (gearDown)
        {
            SendMessageUpwards("LandingGearDown", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessageUpwards("LandingGearUp", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Deactivates each assigned gear object and skips null entries. gearDown and the button colour
    /// are left as they are.
    /// </summary>
    void LandingGearFailed()
    {
        Debug.Log("Landing Gear Failed");
        foreach (var x in gearGOs)
        {
            if (x)
            {
                x.SetActive(false);
            }
        }
    }
}
