/*
 * Opens and closes a menu panel. While the menu is open, it hides touch input and switches off HUD
 * highlighting and the gunsight through their static flags. On return it switches them back on.
 * The static menuManagerActive flag tells other code whether the menu is open. OnEnable shows a
 * tutorial the first time, recording that in PlayerPrefs.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {
	public bool enableOnStart;
	public bool unClickableForceOn;
	public GameObject menuPanel;
	public GameObject unclickablePanel;
	public GameObject tutorial;
	
	TouchInput tin;
	HUDHightLightScript[] highLightScripts;
	GunsightController gunsightController;
	
	/// <summary>
	/// Static, so it is shared by every MenuManager; Start resets it to false.
	/// </summary>
	public static bool menuManagerActive = false;
		
	// Use this for initialization
	void Start () {
		menuManagerActive = false;
		
		// With enableOnStart set, the panel keeps whatever active state it has in the scene.
		if(enableOnStart) return;
		
		if(menuPanel) menuPanel.SetActive(false);
	}
	
	void OnEnable() {
		if(tutorial) {
			// The key comes from the GameObject name, so objects with the same name share one
			// first-time flag.
			if(!PlayerPrefs.HasKey(this.gameObject.name + "_first_time")) {
				tutorial.SetActive(true);
				PlayerPrefs.SetInt(this.gameObject.name + "_first_time", 1);			
			}
		}
	}
	
	public void MenuButtonClicked () {
		
		menuManagerActive = true;		
		// Cleared on each open, so on return the unclickable panel hides unless something sets
		// this flag while the menu is open.
		unClickableForceOn = false;
		
		// Cached in tin so ReturnButtonClicked can re-enable it, since FindObjectOfType does not
		// find inactive objects.
		tin = FindObjectOfType<TouchInput>();
		if (tin)
			tin.gameObject.SetActive(false);
		
	  HUDHightLightScript.isActive = false;
	  GunsightController.isActive = false;
			  
		menuPanel.SetActive(true);

      if (unclickablePanel!=null)
          unclickablePanel.SetActive(true);
	}
	
	public void ReturnButtonClicked () {
		
		menuManagerActive = false;
		DisableCameraMovement.disableCameraMovement = false;		
			
		if(tin)
			tin.gameObject.SetActive(true);
	   
	   HUDHightLightScript.isActive = true;
	   GunsightController.isActive = true;
		
		menuPanel.SetActive(false);

      if (unclickablePanel!=null)
      {
          // A true flag keeps the unclickable panel showing after the menu closes.
          if (unClickableForceOn == false)
              unclickablePanel.SetActive(false);
          else unclickablePanel.SetActive(true);
      }

	}
	

}
