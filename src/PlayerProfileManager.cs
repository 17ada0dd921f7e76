/*
 * Hides the profile panel at start and shows it when the profile button is clicked.
 */
using UnityEngine;

public class PlayerProfileManager : MonoBehaviour {
    public GameObject playerProfile;
	// Use this for initialization
	void Start () {
        playerProfile.SetActive(false);
	}
	public void ProfileButtonClicked() {
        playerProfile.SetActive(true);
			
	}
}
