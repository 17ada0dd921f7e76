/*
 * Hides itself in any scene whose name contains "mainui", ignoring case, and in Realistic mode
 * hides each AA button.
 */
using UnityEngine;

public class MenuBottomButtonManager : MonoBehaviour 
{
	public GameObject [] AA_buttons;
	// Use this for initialization
	void Start () 
	{
		if(Application.loadedLevelName.ToLower().Contains("mainui"))
		{
			gameObject.SetActive(false);
			return;
		}

		if(GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic )
		{
			//hide AA buttons
			foreach(GameObject o in AA_buttons)
			{
				o.SetActive(false);
			}
		}
	}

}
