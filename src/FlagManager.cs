/*
 * Lets the player pick one of four countries from a flag panel. Clicks on the flag button open the
 * panel only once LateStart has run, two seconds after Start. SetCountry swaps the button sprite,
 * hides both panels, saves the country, reloads aircraft prefabs for it and clears the cached
 * compatible terrains.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagManager : MonoBehaviour {

	public GameObject FlagMenuButton;
	public GameObject FlagPanel;
	public GameObject UnclickablePanel;
	public GameObject MainUI;
	public NetworkStats initialNetStats;

	public Text PlayerFlagText;

	public Sprite[] FlagSprite;
	public Image ImageFlagOnButton;

	PlayerPrefCheck playerPrefCheck;

	void Start()
	{
		playerPrefCheck = MainUI.GetComponent<PlayerPrefCheck>();

		UnclickablePanel.SetActive(false);
		FlagPanel.SetActive(false);
		
		// This is to prevent user flags from trigger
		Invoke("LateStart", 2.0f);
	}
	
	bool act = false; // This is the initiator for On Click
	void LateStart()
	{
		act = true;
	}
	
	public void SetCountry(int spriteID, string countryNameDisplay, string countryName)
	{
		// spriteID indexes FlagSprite, so the four handlers need sprites at 0 to 3 in the order
		// USA, Britain, Germany, Japan.
		ImageFlagOnButton.sprite = FlagSprite[spriteID];
		
		FlagPanel.SetActive(false);
		UnclickablePanel.SetActive(false);
		
		PlayerFlagText.text = countryNameDisplay;
		
		// The saved value is the internal name, such as "British", while the label shows
		// "BRITAIN".
		PlayerPrefs.SetString("CountrySelect", countryName);
		
		playerPrefCheck.AircraftPrefabLoad(countryName);
		
		GlobalGamePlayInterface.compatibleTerrains = null;

		
		if(SystemInfo.systemMemorySize > 512)
		{
			initialNetStats.BroadcastMessage("QueryStats", 0f, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnFlagClick()
	{
		if(act)
		{
			FlagPanel.SetActive(true);
			UnclickablePanel.SetActive(true);
		}
	}
	
	public void UsaFlagClicked()
	{
		SetCountry (0, "USA", "USA");
	}
	
	public void BritishFlagClicked()
	{
		SetCountry (1, "BRITAIN", "British");
	}
	public void GermanFlagClicked()
	{
		SetCountry (2, "GERMANY", "German");
	}
	
	public void JapanFlagClicked()
	{
		SetCountry (3, "JAPAN", "Japan");
	}
	
}
