/*
 * Runs the store screen for whichever store is present. Its buttons broadcast PurchaseProduct or
 * restore messages down to the store component, and store components report back by calling its
 * public methods or by sending PurchaseCompleted and RequestItemData upward. On a completed
 * purchase it matches the product ID to a tier, adds gold and conversion limit through
 * GlobalPilotProfile, shows a message box and reports the transaction string upward a few seconds
 * later. The static transactionData is written by the store components and read when reporting,
 * including the CHEAT-prefixed report for illegal purchases.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IAP_Manager : MonoBehaviour
{
	/// <summary>
	/// Filled by the store components before PurchaseCompleted or PurchaseIllegal runs;
	/// ReportPurchase sends whatever it holds at the moment it runs.
	/// </summary>
	public static string transactionData;
	
	public Button btnAdsFree;
	public Button btnRestoreAdsFree;

    public Text[] tier_price_texts;
    public Text[] tier_grant_texts;

    /// <summary>
    /// Index i in the tier arrays and in the text arrays describes one product; IDs are compared in
    /// lowercase, so a store may report gold1.
    /// </summary>
    public string[] tier_ProductID = { "Gold1", "Gold2", "Gold3", "Gold4", "Gold5", "AdsFree1" };
    public int[] tier_grant = { 1000, 2000, 3000, 4000, 5000 };
    /// <summary>
    /// Conversion limit added per tier, capped later by player_gold_conversion_limit_max.
    /// </summary>
    public int[] tier_grant_conv_limit = { 200, 500, 800, 1500, 2000 };

	public GameObject loadingPanel;

    // Use this for initialization
    void Start()
    {
		GlobalAds._LoadSettings ();
		// The ads-free button is hidden when ads are already off or on Amazon builds; the
		// restore-ads-free button is always hidden.
		if (GlobalAds.disableAds) {
						btnAdsFree.gameObject.SetActive (false);
				}
		btnRestoreAdsFree.gameObject.SetActive (false);

        if (GlobalDist.platDist == GlobalDist.PlatformDistribution.AMA)
        {
            btnAdsFree.gameObject.SetActive(false);
        }

    }

    void RequestItemData()
    {
        // Sends all tier IDs to RequestMultipleProductData in the children, which queries the
        // active store.
        BroadcastMessage("RequestMultipleProductData", tier_ProductID);
    }

    public void updatePrice(string productID, string formatted_price) {
        
        for (int i = 0; i < tier_ProductID.Length; i++) {
            if (tier_ProductID[i].ToLower() == productID.ToLower())
            {
                // Only indexes that have a grant text show a grant line; for example, index 1
                // shows 2000 G (+ 500 G convert limit). The price text is set for every matched
                // index, so tier_price_texts needs an entry at that index.
                if (i < tier_grant_texts.Length)
                {
                    tier_grant_texts[i].gameObject.SetActive(true);
                    tier_grant_texts[i].text = tier_grant[i].ToString() + " G (+ " + tier_grant_conv_limit[i] + " G convert limit)";

                }
                tier_price_texts[i].text = formatted_price;
            }
        }
    }

    public IEnumerator PurchaseCompleted(string productID)
    {

        GlobalPilotProfile._LoadSettings();
		// Saves a short transaction record upward before any gold changes.
		SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionDataShort, "Before purchase");

		yield return new WaitForSeconds (0);
		loadingPanel.SetActive(false);
        for (int i = 0; i < tier_ProductID.Length; i++)
        {
            if (tier_ProductID[i].ToLower() == productID.ToLower())
            {
                

                if (i < tier_grant_texts.Length)
                {
                        // Mathf.Abs prevents a tier's grant from subtracting gold.
                        GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount + Mathf.Abs(tier_grant[i]));
                        Debug.Log(GlobalPilotProfile.player_goldMedal_amount + "*********************************************************");
                        // The convert limit rises but is capped at the maximum: with a limit of
                        // 1900, a maximum of 2000 and tier 2 adding 500, it becomes 2000.
                        GlobalPilotProfile.SetConvLimit(Mathf.Min(GlobalPilotProfile.player_gold_conversion_limit + Mathf.Abs(tier_grant_conv_limit[i]), GlobalPilotProfile.player_gold_conversion_limit_max));
                        Debug.Log(GlobalPilotProfile.player_gold_conversion_limit + "*********************************************************");
                        GlobalPilotProfile.SaveSettings();
						// Reloaded after saving, so the message below shows the stored convert
						// limit.
						GlobalPilotProfile._LoadSettings();
                    SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You have purchased " + tier_grant[i].ToString() + " G(GOLD).\nAlso increased your convert limit to " + GlobalPilotProfile.player_gold_conversion_limit + " G.");
                    SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
                }
                else if (i == 3)
                {
                    GlobalAds.disableAds = true;
                    GlobalAds.SaveSettings();
                    btnAdsFree.gameObject.SetActive(false);
                    SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Thanks for your purchase. All Ads are now disabled!");
                    SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
                }
                // Stops at the first matching ID.
                break;
            }
        }

		// Reports the transaction four seconds after the grant.
		Invoke ("ReportPurchase", 4f);
    }

	private void ReportPurchase() {
		SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData, transactionData);
	}

    public void PurchaseFailed()
    {
		loadingPanel.SetActive(false);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unable complete purchase. Please try again later!");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
    }

	public void PurchaseCancelled()
	{
		loadingPanel.SetActive(false);
	}


	public void PurchaseIllegal()
	{
        // The prefix marks this report as a cheat, and the report goes out two seconds later
        // through ReportPurchase.
        transactionData = "CHEAT:" + transactionData;
        Invoke("ReportPurchase", 2f);
		loadingPanel.SetActive(false);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Illegal purchase reported. This account could be permanently ban!");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
	}

	public void NoPurchaseFound()
	{
		loadingPanel.SetActive(false);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unable to restore purchase or no purchase found!");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
	}
    


    /// <summary>
    /// Shows the loading panel, waits three seconds, re-enables camera movement, then reloads the
    /// current scene.
    /// </summary>
    IEnumerator ReStartMainUIScene()
    {
        loadingPanel.SetActive(true);
        yield return new WaitForSeconds(3);
        DisableCameraMovement.disableCameraMovement = false;
		Application.LoadLevel(Application.loadedLevelName);
    }
    public void btnPurchase_Tier1_clicked() {
		// Each tier button checks the gold cap against its grant before it shows the loading panel
		// and asks the store children to buy.
		if(purchaseValidation(tier_grant[0])) {
			loadingPanel.SetActive(true);
	    	BroadcastMessage("PurchaseProduct", tier_ProductID[0]);
		}
    }
    public void btnPurchase_Tier2_clicked() {
		if(purchaseValidation(tier_grant[1] )) {
			loadingPanel.SetActive(true);
	    	BroadcastMessage("PurchaseProduct", tier_ProductID[1]);
		}
    }
    /// <summary>
    /// Uses tier index 2.
    /// </summary>
    public void btnPurchase_Tier5_clicked() {
		if(purchaseValidation(tier_grant[2] )) {
			loadingPanel.SetActive(true);
	    	BroadcastMessage("PurchaseProduct", tier_ProductID[2]);
		}
    }
	/// <summary>
	/// Has no gold-cap check and buys the ID at index 3.
	/// </summary>
	public void btnPurchase_AdsFree_clicked() {
		loadingPanel.SetActive(true);
	    BroadcastMessage("PurchaseProduct", tier_ProductID[3]);
	}
	public void btnRestore_AdsFree_clicked() {
		loadingPanel.SetActive(true);
		BroadcastMessage("RestoreAdFreePurchase");
	}
	public void btnRestore_Purchase_clicked() {
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Restore purchases will return all your GOLDs and reset your XP to 0. \nDo you want to proceed?");
		// Only asks for confirmation; the restore itself starts in MsgBoxYesButton_clicked.
		SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, gameObject);
	}

	public void MsgBoxYesButton_clicked() {
		loadingPanel.SetActive(true);
		// DontRequireReceiver avoids an error when no child component handles RestorePurchase.
		BroadcastMessage("RestorePurchase", SendMessageOptions.DontRequireReceiver);
	}

	private bool purchaseValidation(int grant) {
		// Refuses when the total would exceed the cap, while reaching it exactly is allowed; for
		// example, 9000 G plus 2000 G against a cap of 10000 is refused.
		if (GlobalPilotProfile.player_goldMedal_amount + grant > GlobalPilotProfile.player_goldMedal_amount_limit) {
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Sorry! You cannot own more than " + GlobalPilotProfile.player_goldMedal_amount_limit + " G(GOLD).");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
			return false;
		}
		return true;
	}
}
