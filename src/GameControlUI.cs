/*
 * Holds Inspector references to the flight control buttons, text readouts and sliders, so
 * GameControlHandler can reach all of them through this one component.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameControlUI : MonoBehaviour {

    public Button viewButton;
    public Button autoButton;
    public Button leftFireButton;
    public Button rightFireButton;
    public Button caliberateButton;
    public Button weaponButton;

    public Text throttleText;
    public Text healthText;
    public Text fuelText;
    public Slider throttleSlider;
    public Slider ruddleSlider;
    public Slider leftEjectSlider;
    public Slider rightEjectSlider;

}
