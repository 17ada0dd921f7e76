/*
 * Shows or hides the stall warning object every frame based on the static show flag. In Realistic
 * difficulty the warning is hidden and this component removes itself at Start.
 */
using UnityEngine;

public class TextStallController : MonoBehaviour {

    public static bool show;
    public GameObject GO_textStall;

	// Use this for initialization
	void Start () {
        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
        {
            GO_textStall.SetActive(false);
            Destroy(GetComponent<TextStallController>());
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(show)
        {
            GO_textStall.SetActive(true);
        }
        else
        {
            GO_textStall.SetActive(false);
        }

	}

}
