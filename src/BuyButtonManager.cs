/*
 * Drives the hangar purchase panel for the AircraftInfo found in the scene. Each frame it shows or
 * hides the buy, XP-buy, rent and start buttons, with prices, from that aircraft's fields and
 * ownership. Click handlers reload the pilot profile, compare the price with the gold or XP
 * balance, set flags and ask a message box up the hierarchy to open. The box then calls
 * MsgBoxYesButton_clicked or MsgBoxOKButton_clicked, which deduct the cost, save, and record the
 * purchase or rental. A rental is refunded when the start panel is left through
 * StartPanelReturnButton_click.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyButtonManager : MonoBehaviour
{
    /// <summary>
    /// Hidden every frame while the purchase panel is open, so the two panels never overlap.
    /// </summary>
    public GameObject hangarPanel;

    public MenuManager MedalPanelMenu;

    public MenuManager StartPanelMenuMan;
	public MenuManager BuyRentMenuManager;

    /// <summary>
    /// changes start button to buy or untouched
    /// note script attached to individual button
    /// </summary>
    public GameObject startButton;

    public GameObject buyButton;

    public GameObject buy_InXP_Button;

    public GameObject rentButton;

    public GameObject trainingButton;

    /// <summary>
    /// reference to purchase panel to show or not to show on the hangar airplane UI
    /// </summary>
    public GameObject PurchasePanel;

    public GameObject btnChangeLoadout;

    /// <summary>
    /// references to button price from the attached script
    /// </summary>
    public Text buyButtonPrice;

    public Text buy_InXP_ButtonPrice;

    public Text rentButtonPrice;

    /// <summary>
    /// Refreshed by a scene search each Update; the click handlers and callbacks use the last value
    /// found and return early if there is none.
    /// </summary>
    private AircraftInfo info;

	/// <summary>
	/// Set by the last buy click and read by the Yes callback to pick which balance to charge;
	/// renting leaves it unchanged.
	/// </summary>
	private bool isBuyItemUsingXP = false;


    //static messages
    public static string buyMessage = "Do you want to buy this item?";
    public static string rentMessage = "Do you want to rent this item for 1 game?";
    public static string itemPurchasedMsg = "Item purchased. You could now utilize and upgrade this item.";
    public static string notEnoughMoneyMsg = "You don't have enough GOLD(G) or XP to buy or rent this item.\n Would you like to get more GOLD(G) or XP?";


    /// <summary>
    /// Set by each click handler and read by the Yes and OK callbacks to either open the medal
    /// panel or complete the deal.
    /// </summary>
    bool notEnoughMoney = true;
	/// <summary>
	/// True from a confirmed rental until the start panel is left, so the refund can happen only
	/// once.
	/// </summary>
	public bool one_time_rent= false;

	/// <summary>
	/// Starting state only; the first Update replaces it once an aircraft is found.
	/// </summary>
	void Start()
	{
		buyButton.SetActive(true);
		startButton.SetActive (false);
	}

    void Update()
    {
		// if PurchasePanel is active, then turn off Hanger Panel so that there will no piece of UI is enable in the behind to one another
        if (PurchasePanel.activeSelf)
        {
            hangarPanel.SetActive(false);
        }

        // Searched every frame; if several AircraftInfo objects exist, whichever one Unity returns
        // is used.
        info = FindObjectOfType<AircraftInfo>();

        if (info)
        {

            // A rent price of zero or less hides renting; for example 20000 shows the label "20000
            // XP".
            if (info.rent_in_xp > 0)
            {
                rentButton.gameObject.SetActive(true);
                rentButtonPrice.text = info.rent_in_xp.ToString() + " XP";
            }
            else
            {
                rentButton.gameObject.SetActive(false);
            }

            // price_in_xp defaults to -1, so XP buying stays hidden unless a positive price is set
            // on the aircraft.
            if (info.price_in_xp > 0)
            {
                buy_InXP_Button.gameObject.SetActive(true);
                buy_InXP_ButtonPrice.text = info.price_in_xp.ToString() + " XP";
            }
            else
            {
                buy_InXP_Button.gameObject.SetActive(false);
            }

			// upgrade plane was also managed here
			if (info.price_in_gold == 0) {

				// A gold price of 0 marks an aircraft that needs no purchase, so it goes straight
				// to start and loadout.
				buyButton.SetActive(false);
				startButton.SetActive (true);
				btnChangeLoadout.SetActive (true);

			} else {

				// provided buy button with price tag in Gold value
				buyButtonPrice.text = info.price_in_gold.ToString () + " G";

				// Debug builds treat every aircraft as owned.
				if (AircraftLockUnlock.Is_Item_Purchased (info.myAircraftCode.ToString()) || Debug.isDebugBuild) {

					buyButton.SetActive (false);
					startButton.SetActive (true);
					btnChangeLoadout.SetActive (true);

				} else {

					buyButton.SetActive (true);
					startButton.SetActive (false);
					btnChangeLoadout.SetActive (false);

				}

			}

        }
    }

    public void BuyButtonClicked()
    {

        isBuyItemUsingXP = false;

        GlobalPilotProfile._LoadSettings();

        if (info == null) return;

        // Equal balance counts as enough: a price of 1000 with 1000 gold passes and would leave 0.
        if (info.price_in_gold <= GlobalPilotProfile.player_goldMedal_amount)
        {

            notEnoughMoney = false;

            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, buyMessage + " Cost " + info.price_in_gold.ToString() + " GOLD(G).");

        }
        else
        { 

            notEnoughMoney = true;
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, notEnoughMoneyMsg);

        }

        // Both outcomes open a Yes/No box; on Yes, notEnoughMoney decides between buying and
        // opening the medal panel.
        SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject);

    }


    public void BuyButton_In_XP_Clicked()
    {
		// XP prices are checked against the silver medal amount, the same balance that renting
		// uses.
		isBuyItemUsingXP = true;

        GlobalPilotProfile._LoadSettings();

        if (info == null) return;
        if (info.price_in_xp <= GlobalPilotProfile.player_silverMedal_amount)
        {

            notEnoughMoney = false;

            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, buyMessage + " Cost " + info.price_in_xp.ToString() + " XP.");

        }
        else
        {

            notEnoughMoney = true;
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, notEnoughMoneyMsg);

        }

        SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject);
    }

    public void RentButtonClicked()
    {
        GlobalPilotProfile._LoadSettings();

        if (info == null) return;

           // When renting is affordable an OK/Cancel box opens, so OK charges the rent; a
           // shortfall uses Yes/No, so Yes opens the medal panel instead.
           if (info.rent_in_xp <= GlobalPilotProfile.player_silverMedal_amount)
        {

            notEnoughMoney = false;

            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, rentMessage + " Cost " + info.rent_in_xp.ToString() + " XP.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKCancel, this.gameObject);

        }
        else
        {
            notEnoughMoney = true;
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, notEnoughMoneyMsg);
            SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject);
        }
    }

    public void MsgBoxYesButton_clicked()
    {
		// Closes the buy/rent menu before either branch opens its next panel.
		BuyRentMenuManager.ReturnButtonClicked ();
        if (notEnoughMoney)
        {
            MedalPanelMenu.MenuButtonClicked();
        }
        else
        {
			if (isBuyItemUsingXP) {
				// Charges against the balance loaded at click time; for example 1500 XP minus a
				// price of 1000 leaves 500.
				GlobalPilotProfile.SetSilverAmount (GlobalPilotProfile.player_silverMedal_amount - info.price_in_xp);

			} else {
				GlobalPilotProfile.SetGoldAmount (GlobalPilotProfile.player_goldMedal_amount - info.price_in_gold);

			}
			GlobalPilotProfile.SaveSettings ();
            // Records ownership under a key made of the aircraft code followed by "_purchased".
            VelnodexCloud.SetInt(info.myAircraftCode + "_purchased", 1);
			// The transaction report is sent two seconds later by ReportPurchaseAircraft.
			Invoke ("ReportPurchaseAircraft", 2f);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, itemPurchasedMsg);
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        }
    }

    public void MsgBoxOKButton_clicked()
    {
		BuyRentMenuManager.ReturnButtonClicked ();
        if (notEnoughMoney)
        {
            MedalPanelMenu.MenuButtonClicked();
        }
        else
        {
            // The rental charge is taken at once and given back only by
            // StartPanelReturnButton_click.
            GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount - info.rent_in_xp);
			GlobalPilotProfile.SaveSettings();
			one_time_rent = true;

			// Training is hidden while a rental is active and shown again when the rental is
			// refunded.
			trainingButton.SetActive (false);
            StartPanelMenuMan.MenuButtonClicked();
        }


    }

	/// <summary>
	/// Leaving the start panel while a rental is flagged restores training, clears the flag, tells
	/// the player and gives back the rent XP.
	/// </summary>
	public void StartPanelReturnButton_click()
	{
		if (one_time_rent == true) {

			trainingButton.SetActive (true);
			one_time_rent = false;

			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Your rental cost has been refunded.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);

			GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount + info.rent_in_xp);
			GlobalPilotProfile.SaveSettings();

		}
	}

	/// <summary>
	/// Runs by Invoke after a purchase and sends a line naming the aircraft code up the hierarchy
	/// as a transaction record.
	/// </summary>
	void ReportPurchaseAircraft()
	{
		SendMessageUpwards (VelnodexCloudAPIAccess.SaveTransactionData, "Purchased: " + info.myAircraftCode);
	}
	

}
