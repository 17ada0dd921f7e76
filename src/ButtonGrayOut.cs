/*
 * Dims a button's image and label to a low alpha and makes it non-interactive, or restores full
 * alpha and interactivity. It starts dimmed from Awake, so something else, such as a broadcast
 * from TerrainButtonManager, has to call ButtonEnabled to turn it back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonGrayOut : MonoBehaviour {

    public Image AircraftImage;
    public Text AircraftText;

    /// <summary>
    /// Alpha used while grayed; 0.15 leaves the graphics faintly visible rather than hidden.
    /// </summary>
    private float trans_value = 0.15f;

    public void Awake()
    {

        ButtonGrayed();
    }

    public void ButtonGrayed()
    {
        // Color is a struct, so it is read, changed and assigned back; setting .a on the property
        // directly would not compile.
        Color alphaControl;

        if (AircraftImage)
        {
            alphaControl = AircraftImage.color;
            alphaControl.a = trans_value;
            AircraftImage.color = alphaControl;
        }

        if (AircraftText)
        {
            alphaControl = AircraftText.color;
            alphaControl.a = trans_value;
            AircraftText.color = alphaControl;
        }


        // Needs a Button on this same object, otherwise GetComponent returns null and this line
        // throws.
        gameObject.GetComponent<Button>().interactable = false;
    }


    public void ButtonEnabled()
    {

        Color alphaControl;

        if (AircraftImage)
        {
            alphaControl = AircraftImage.color;
            alphaControl.a = 1f;
            AircraftImage.color = alphaControl;
        }
        if (AircraftText)
        {
            alphaControl = AircraftText.color;
            alphaControl.a = 1f;
            AircraftText.color = alphaControl;
        }


        gameObject.GetComponent<Button>().interactable = true;
    }
}
