/*
 * Starts Google billing with the public key on Google distribution builds and removes itself on
 * any other platform. It answers the messages that IAP_Manager broadcasts: product IDs are
 * lowercased and queried, purchases are started, and a restore listens once for the next inventory
 * answer.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class Google_Android_IAP_Manager : MonoBehaviour
{
	public string strError;
	/// <summary>
	/// Also read by Google_Android_IAP_Events.verify to check purchase signatures.
	/// </summary>
	public static string key = "YOUR_APP_KEY";
	public IAP_Manager iapMan;

	void BillingError (string str) {
				// Receives the billing-not-supported text broadcast by the events component.
				strError = str;
		}
	
    void Awake()
    {
        if (GlobalDist.platDist != GlobalDist.PlatformDistribution.GOO)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    void Start()
    {
        GoogleIAB.init(key);
    }

    void RequestMultipleProductData(string[] skus)
    {
        // Copies the IDs into a new array so the caller's IDs keep their case; for example,
        // AdsFree1 is queried as adsfree1.
        string[] googleSkus = new string[skus.Length];
        for (int i = 0; i < skus.Length; i++)
        {
            googleSkus[i] = skus[i].ToLower();
            Debug.Log("Prepare Product ID: " + googleSkus[i]);
        }
        GoogleIAB.queryInventory(googleSkus);
    }

    void PurchaseProduct(string prodID)
    {
        Debug.Log("Purchase Product: " + prodID.ToLower());
		GoogleIAB.purchaseProduct (prodID.ToLower ());
    }

    void RestoreAdFreePurchase()
    {
    }

    // Billing's answer lists the owned purchases; the events consume those of the store's
    // products, and an empty list means nothing to restore.
    void RestorePurchase()
    {
        // Subscribed before RequestItemData is sent, so the answer to the query it triggers is
        // caught.
        GoogleIABManager.queryInventorySucceededEvent += restoreInventoryEvent;
        SendMessageUpwards("RequestItemData");
    }

    void restoreInventoryEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        // Removes itself first, which makes it a one-shot listener for a single inventory answer.
        GoogleIABManager.queryInventorySucceededEvent -= restoreInventoryEvent;
        if (purchases.Count == 0) iapMan.NoPurchaseFound();
    }
}
