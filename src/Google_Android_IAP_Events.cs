/*
 * Handles the Prime31 Google billing events and turns them into IAP_Manager calls and upward
 * messages. When billing is supported, RequestItemData is sent upward; IAP_Manager broadcasts the
 * product IDs back, and the inventory answer supplies prices and triggers a consume request for
 * each listed product. The purchase is checked at the point of a successful consumption, not at
 * the purchase itself. The RSA signature must verify against Google_Android_IAP_Manager.key and
 * the order ID must have the expected shape. Only then is PurchaseCompleted sent upward, two
 * seconds later, and a failed check goes to iapManager.PurchaseIllegal.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using System.Security.Cryptography;
using Prime31;
using System.Text;

using PublicKeyConvert;

public class Google_Android_IAP_Events : MonoBehaviour
{

    public IAP_Manager iapManager;
    /// <summary>
    /// Holds the product ID between consumePurchaseSucceededEvent and the delayed LatePurchase
    /// call; a later consumption overwrites it.
    /// </summary>
    private string pid;

    /// <summary>
    /// The events are static, so every handler added here is removed again in OnDisable; otherwise
    /// a disabled or destroyed component would keep receiving callbacks.
    /// </summary>
    void OnEnable()
    {
        // Listen to all events for illustration purposes
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;


    }


    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    void billingNotSupportedEvent(string error)
    {
        // Broadcast to this object and its children, where a BillingError handler such as the one
        // in Google_Android_IAP_Manager stores the text.
        BroadcastMessage("BillingError", error);
    }

    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        foreach (GoogleSkuInfo skuInfo in skus)
        {
            // Shows the store's own formatted price string, matched to a tier case-insensitively.
            iapManager.updatePrice(skuInfo.productId, skuInfo.price);
            // Each listed product gets a consume request right after its price is set; completed
            // consumptions continue in consumePurchaseSucceededEvent.
            GoogleIAB.consumeProduct(skuInfo.productId);
        }
    }

    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        // Delivered by name to SlowConsume on this object and its children.
        BroadcastMessage("SlowConsume", purchase);
    }
    private IEnumerator SlowConsume(GooglePurchase purchase)
    {
        // Waits two seconds before sending the consume request.
        yield return new WaitForSeconds(2);
        GoogleIAB.consumeProduct(purchase.productId);
    }

    void billingSupportedEvent()
    {

        // Starts the chain RequestItemData, then RequestMultipleProductData, then queryInventory,
        // which fills in the prices.
        base.SendMessageUpwards("RequestItemData");
    }

    void purchaseFailedEvent(string error, int response)
    {
        // The error text and response code are not passed on; IAP_Manager shows its generic
        // failure message.
        iapManager.PurchaseFailed();

    }

    void queryInventoryFailedEvent(string error)
    {
    }

    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {



        // Recorded before the checks, so a CHEAT report from PurchaseIllegal also carries these
        // fields.
        IAP_Manager.transactionData = purchase.productId + " | " + purchase.orderId + " | " + purchase.developerPayload + " | " + purchase.packageName + " | " + purchase.purchaseToken + " | " + purchase.signature;

        //verify purchase and/or receipt
        if (!verify(purchase.originalJson, purchase.signature, Google_Android_IAP_Manager.key))
        {
            iapManager.PurchaseIllegal();
            return;
        }

        // Second check, on the order ID text: an ID such as GPA.12-34 passes, while an empty ID,
        // or one lacking either GPA. or a hyphen, is reported as illegal.
        if (
            (purchase.orderId != string.Empty && purchase.orderId.Contains("GPA.") && purchase.orderId.Contains("-"))
            )
        {
			pid = purchase.productId;
			// Delays PurchaseCompleted by two seconds through LatePurchase, which reads pid when
			// it fires.
			Invoke ("LatePurchase", 2f);
        }
        else
        {
            //illegal purchase
            iapManager.PurchaseIllegal();

            return;

        }
    }

	private void LatePurchase() {
		this.SendMessageUpwards("PurchaseCompleted", pid);
	}

    void consumePurchaseFailedEvent(string error)
    {
    }

    /// <summary>
    /// Returns true only when the signature decodes from base64 and passes an SHA-1 RSA check
    /// against the UTF-8 bytes of the message; any exception, such as a bad key or bad base64,
    /// leaves it false.
    /// </summary>
    public static bool verify(string message, string base64Signature, string publicKey)
    {
        bool success = false;
        try
        {
            // convert the public key to the format the class expects

            RSACryptoServiceProvider key = PublicKeyConvert.PEMKeyLoader.CryptoServiceProviderFromPublicKeyInfo(publicKey);
            RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
            // ToXmlString(false) exports only the public parameters, which are loaded into a fresh
            // provider used for the check.
            csp.FromXmlString(key.ToXmlString(false));

            byte[] sig = (Convert.FromBase64String(base64Signature));
            SHA1Managed sha = new SHA1Managed();
            byte[] data = Encoding.UTF8.GetBytes(message);
            // Hashes the data with SHA-1 and compares the hash against the signature using the
            // given key.
            success = csp.VerifyData(data, sha, sig);
        }
        catch (System.Exception)
        {
        }
        return success;


    }
}
