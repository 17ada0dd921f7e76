// Stand-in for Prime31 Google In-App Billing: answers unpaid; every purchase fails unless a test completes one.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public string packageName { get; set; }
		public string orderId { get; set; }
		public string productId { get; set; }
		public string developerPayload { get; set; }
		public string purchaseToken { get; set; }
		public string signature { get; set; }
		public string originalJson { get; set; }
	}

	public class GoogleSkuInfo
	{
		public string productId { get; set; }
		public string price { get; set; }
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void InventoryQueried(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
		internal static void PurchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
		internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
		internal static void ConsumeSucceeded(GooglePurchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
		internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
	}

	public static class GoogleIAB
	{
		// Google's response code for a general error.
		const int ResultError = 6;

		// Purchases that are owned and not yet consumed; only a test's own call adds one.
		static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

		// Billing is reachable, but nobody pays.
		public static void init(string publicKey)
		{
			GoogleIABManager.BillingSupported();
		}

		// host side: the store's products by product id, empty unless a test lists some
		public static readonly Dictionary<string, GoogleSkuInfo> catalogue = new Dictionary<string, GoogleSkuInfo>();

		// The queried products that the catalogue lists; the owned list holds only what a test completed.
		public static void queryInventory(string[] skus)
		{
			List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
				if (catalogue.ContainsKey(sku))
					found.Add(catalogue[sku]);
			GoogleIABManager.InventoryQueried(new List<GooglePurchase>(owned), found);
		}

		public static void purchaseProduct(string sku)
		{
			GoogleIABManager.PurchaseFailed("Purchase of " + sku + " failed: no payment was made", ResultError);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase = owned.Find(p => p.productId == sku);
			if (purchase == null)
			{
				GoogleIABManager.ConsumeFailed("Item not owned: " + sku);
				return;
			}
			owned.Remove(purchase);
			GoogleIABManager.ConsumeSucceeded(purchase);
		}

		// host side: only a test calls this
		public static void TestCompletePurchase(GooglePurchase purchase)
		{
			owned.Add(purchase);
			GoogleIABManager.PurchaseSucceeded(purchase);
		}
	}
}
