/*
 * Connects the Amazon billing plugin, reached through the AMN_Singleton<SA_AmazonBillingManager>
 * instance, to IAP_Manager, and removes itself on any other distribution platform. Start
 * subscribes the plugin's four response events, initializes billing and asks for user data. The
 * user-data answer saves the player ID and then requests purchase updates. When product data
 * arrives, the available items are cached and RequestItemData is sent upward; IAP_Manager answers
 * by broadcasting RequestMultipleProductData with its product IDs, which fills in the prices. A
 * purchase starts with the PurchaseProduct message and ends either in PurchaseCompleted sent
 * upward or in iapManager.PurchaseFailed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AMAZON_IAP_Controller : MonoBehaviour
{

    /// <summary>
    /// Receives price updates, purchase failures and the empty-restore notice; it is dereferenced
    /// without a null check.
    /// </summary>
    public IAP_Manager iapManager;
    /// <summary>
    /// List with all entitlements done by user. If engintlement is not consumable
    /// user can buy it only once.
    /// </summary>
    private List<string> entitlements = null;
    /// <summary>
    /// List of available items on the market
    /// </summary>
    Dictionary<string , AmazonProductTemplate> availableItems = null;
    /// <summary>
    /// List of unavailable items added to inventory.
    /// </summary>
    private List<string> unavailableSkus = null;
    /// <summary>
    /// List of purchase receipts
    /// </summary>
    private List<SA_AmazonReceipt> listReceipts = null;
    private SA_AmazonReceipt receipt = null;

    /// <summary>
    /// Becomes true with the first product data response and is never set back to false in this
    /// class.
    /// </summary>
    private bool isInitialized = false;


    void Awake()
    {
        // Removes the whole GameObject, not just this component, on every distribution other than
        // AMA.
        if (GlobalDist.platDist != GlobalDist.PlatformDistribution.AMA)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    void Start()
    {
        // Loads the SKUs stored for the player, so entitlements is null until Start has run.
        entitlements = AMN_PlayerData.GetAvailableSKUs();
        // The four handlers are attached before InitializeAmazonBilling and GetUserData are
        // called, so the responses to those calls find a listener; this class never detaches them.
        AMN_Singleton<SA_AmazonBillingManager>.Instance.OnGetUserDataReceived += OnGetUserDataReceived;
        AMN_Singleton<SA_AmazonBillingManager>.Instance.OnPurchaseProductReceived += OnPurchaseProductReceived;
        AMN_Singleton<SA_AmazonBillingManager>.Instance.OnGetProductDataReceived += OnGetProductDataReceived;
        AMN_Singleton<SA_AmazonBillingManager>.Instance.OnGetPurchaseProductsUpdatesReceived += OnGetPurchaseProductsUpdatesReceived;
        InitializeAmazonBilling();
        GetUserData();
    }

    // Event Listeners
    void OnGetUserDataReceived(AMN_GetUserDataResponse result)
    {
        string _requestId = result.RequestId;
        string _userId = result.UserId;
        string _marketplace = result.Marketplace;
        string _status = result.Status;
        Debug.Log(_requestId + " " + _userId + " " + _marketplace + " " + _status);

        //Save Player ID
        GameCenterController.SavePlayerID(result.UserId);



        // Makes the purchase-updates request the second step after Start, chained onto the
        // user-data answer.
        GetProductUpdates();
    }

    void OnPurchaseProductReceived(AMN_PurchaseResponse result)
    {
        if (result.isSuccess)
        {
            string _requestId = result.RequestId;
            string _userId = result.UserId;
            string _marketplace = result.Marketplace;
            string _receiptId = result.ReceiptId;
            long _cancelDate = result.CancelDate;
            long _purchaseDate = result.PurchaseDatee;
            string _sku = result.Sku;
            string _prodType = result.ProductType;
            string _status = result.Status;
            Debug.Log(_requestId + " " + _userId + " " + _marketplace + " " + _receiptId + " " + _cancelDate + " " + _purchaseDate + " " + _sku + " " + _prodType + " " + _status);
            // Kept in the static IAP_Manager.transactionData so that the later ReportPurchase, or
            // a CHEAT report, sends these fields; the dates and the product type are only logged.
            IAP_Manager.transactionData = _requestId + " | " + _userId + " | " + _marketplace + " | " + _receiptId + " | " + _sku + " | " + _status;
            // Travels up the hierarchy to IAP_Manager.PurchaseCompleted, which matches the SKU
            // case-insensitively against its tier IDs.
            SendMessageUpwards("PurchaseCompleted", _sku);
        }
        else
        {
            string _requestId = result.RequestId;
            string _status = result.Status;
            Debug.Log("_status " + _status + " _requestId " + _requestId);
            // Every non-success result, whatever its status, is reported as a failure.
            iapManager.PurchaseFailed();
        }
    }

    void OnGetProductDataReceived(AMN_GetProductDataResponse result)
    {
        // Set as soon as any product data response arrives, without checking its status.
        isInitialized = true;
        string _requestId = result.RequestId;
        string _status = result.Status;
        availableItems = AMN_Singleton<SA_AmazonBillingManager>.Instance.availableItems;
        unavailableSkus = AMN_Singleton<SA_AmazonBillingManager>.Instance.unavailableSkus;
        Debug.Log(availableItems + " " + _status + " " + _requestId + " " + unavailableSkus);
        // Sent after the dictionary is cached just above, because the RequestMultipleProductData
        // call that follows reads it for prices.
        SendMessageUpwards("RequestItemData");
    }

    void OnGetPurchaseProductsUpdatesReceived(AMN_GetPurchaseProductsUpdateResponse result)
    {
        string _requestId = result.RequestId;
        string _userId = result.UserId;
        string _marketplace = result.Marketplace;
        string _status = result.Status;
        bool _hasMore = result.HasMore;
        // Only logged here; the restore flow reads the same list in OnRestoreUpdatesReceived.
        listReceipts = AMN_Singleton<SA_AmazonBillingManager>.Instance.listReceipts;
        foreach (SA_AmazonReceipt r in listReceipts)
        {
            string _sku = r.Sku;
            string _prodType = r.ProductType;
            string _receiptId = r.ReceiptId;
            long _purchaseDate = r.PurchaseDate;
            long _cancelDate = r.CancelDate;
            Debug.Log(_sku + " " + _prodType + " " + _receiptId + " " + _purchaseDate + " " + _cancelDate);
        }
        Debug.Log(_requestId + " " + _userId + " " + _marketplace + " " + _status + " " + _hasMore + " " + listReceipts);
    }
    void PurchaseProduct(string prodID)
    {
        // Lowercased because SKUs are matched in lowercase in this class, so the tier ID Gold1 is
        // sent as gold1.
        AMN_Singleton<SA_AmazonBillingManager>.Instance.Purchase(prodID.ToLower());
    }
    void RequestMultipleProductData(string[] skus)
    {
        for (int i = 0; i < skus.Length; i++)
        {
            try
            {
                Debug.Log("************************** " + skus[i]);

                // A SKU missing from the dictionary, or a dictionary not filled yet, throws here;
                // the empty catch skips that SKU and leaves its price text as it was.
                AmazonProductTemplate prod = availableItems[skus[i].ToLower()];
                Debug.Log("************************** " + prod.Sku);


                // Passes the store's SKU, not the requested ID; updatePrice compares
                // case-insensitively, so either form matches. The label is the price, a space,
                // then the currency code.
                iapManager.updatePrice(prod.Sku, prod.Price + " " + prod.PriceCurrencyCode);
            }
            catch (Exception)
            {

            }
        }
    }

    void InitializeAmazonBilling()
    {
        AMN_Singleton<SA_AmazonBillingManager>.Instance.Initialize();
    }

    void GetUserData()
    {
        AMN_Singleton<SA_AmazonBillingManager>.Instance.GetUserData();
    }
    void GetProductUpdates()
    {
        AMN_Singleton<SA_AmazonBillingManager>.Instance.GetProductUpdates();
    }

    // Amazon's purchase updates list the receipts; none means nothing to restore.
    void RestorePurchase()
    {
        // Adds a second listener, alongside OnGetPurchaseProductsUpdatesReceived, for this request
        // only.
        AMN_Singleton<SA_AmazonBillingManager>.Instance.OnGetPurchaseProductsUpdatesReceived += OnRestoreUpdatesReceived;
        GetProductUpdates();
    }

    void OnRestoreUpdatesReceived(AMN_GetPurchaseProductsUpdateResponse result)
    {
        // Unsubscribes first, so it handles only the next updates response after a restore
        // request.
        AMN_Singleton<SA_AmazonBillingManager>.Instance.OnGetPurchaseProductsUpdatesReceived -= OnRestoreUpdatesReceived;
        // Reads the manager's receipt list directly; only an empty list leads to NoPurchaseFound.
        if (AMN_Singleton<SA_AmazonBillingManager>.Instance.listReceipts.Count == 0) iapManager.NoPurchaseFound();
    }
    private void AddEntitlement(string SKU)
    {
        // Duplicate SKUs are ignored, so each SKU is stored once both in memory and through
        // AMN_PlayerData.
        if (!entitlements.Contains(SKU))
        {
            entitlements.Add(SKU);
            AMN_PlayerData.AddNewSKU(SKU);
        }
    }
}
