using UnityEngine;
using UnityEngine.UI;

public class KeepButtonDisabled : MonoBehaviour {

    public GameObject currentPanel; 
    public Button ButtonToDisable;

    private Color color;
    private Color colorBefore;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Each frame the button is set to the opposite of the panel's active state.
    /// </summary>
    void Update()
    {

        // solves issue: game menu button is not blocked at the background while the submenu item panel appears
        if (currentPanel.activeSelf == true)
        {
            ButtonToDisable.interactable = false;
        }
        if (currentPanel.activeSelf == false)
        {
            ButtonToDisable.interactable = true;
        }
    }
}
