using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared yes/no question dialog used by the item shop.
/// </summary>
public class PanelHandle : MonoBehaviour {

    public GameObject questionPanel;

    public Button yesButton;

    public Button noButton;

    public Text yesText;

    public Text noText;

    public Text questionText;

    // Use this for initialization
    void Start () {

        // Starts hidden; ButtonPressed opens it.
        questionPanel.SetActive(false);
        // panel activates once user clicks on the item button
    }


    public void ButtonPressed()
    {
        questionPanel.SetActive(true);
    }

    // reposition yesText, noText and questionText to this script
    public void QuestionText(string s)
    {
        questionText.text = s;

    }
    /// <summary>
    /// Both labels are overwritten on every call.
    /// </summary>
    public void YesNoText(string y, string n)
    {
        yesText.text = y;
        noText.text = n;

    }

}
