using UnityEngine;

/// <summary>
/// Inspector targets for the flight control panel's buttons and sliders.
/// </summary>
public class GameControlHandler : MonoBehaviour {

    public GameObject controlUI;

    /// <summary>
    ///  create a game control object and get script component holding 
    ///  information for its children, from there one could enable functionalities for each of those attached button and slider 
    /// </summary>
    private GameControlUI controlMapping;
    void Start () {

        // Needs a GameControlUI on controlUI, or every later call fails.
        controlMapping = controlUI.GetComponent<GameControlUI>();

    }
	
	void Update () {
        // user could adjust the speed, shown as a percentage of the throttle slider
       float speed = controlMapping.throttleSlider.value * 100;
        // Format "0" rounds to a whole number. Example: slider 0.424 shows "42%".
        controlMapping.throttleText.text = speed.ToString("0") + "%";
	}

    /*button and sliders are set on the editor menu as components, all script here are equivalent to onClick listener attached with the button
     like described shown below, and correspoding script holder, could be trigger from the editor menu itself*/
    public void RuddleDefault()
    {
        // Half way on a 0 to 1 slider.
        controlMapping.ruddleSlider.value = 0.5f;
    }

    public void BeginSliderRuddle()
    {
        controlMapping.ruddleSlider.interactable = true;
    }
    public void EjectDefault()
    {
        // Both eject sliders go back to 0 together.
        controlMapping.leftEjectSlider.value = 0f;
        controlMapping.rightEjectSlider.value = 0f;

    }
    public void LeftFireClicked()
    {
        Debug.Log("LeftFireClicked");
    }
    public void RightFireClicked()
    {
        Debug.Log("RightFireClicked");
    }
    public void WeaponClicked()
    {
        Debug.Log("WeaponClicked");
    }
    public void CaliberateClicked()
    {
        Debug.Log("CaliberateClicked");
    }
    public void ViewClicked()
    {
        Debug.Log("ViewClicked");
    }

    public void AutoClicked()
    {
        Debug.Log("AutoClicked");
    }

   
}
