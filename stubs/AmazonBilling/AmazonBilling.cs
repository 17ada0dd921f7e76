// Stand-in for Stan's Assets Amazon billing: answers unpaid; every purchase fails unless a test completes one.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AMN_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}
}

// SKUs the player is entitled to, kept in PlayerPrefs one per line.
public static class AMN_PlayerData
{
	const string Key = "AMN_PlayerData_SKUs";

	public static List<string> GetAvailableSKUs()
	{
		string stored = PlayerPrefs.GetString(Key);
		return stored.Length == 0 ? new List<string>() : new List<string>(stored.Split('\n'));
	}

	public static void AddNewSKU(string sku)
	{
		List<string> skus = GetAvailableSKUs();
		if (!skus.Contains(sku))
		{
			skus.Add(sku);
			PlayerPrefs.SetString(Key, string.Join("\n", skus));
		}
	}
}

public class AMN_Response
{
	public string RequestId = Guid.NewGuid().ToString();
	public string Status;
}

public class AMN_GetUserDataResponse : AMN_Response
{
	public string UserId;
	public string Marketplace;
}

public class AMN_GetProductDataResponse : AMN_Response
{
}

public class AMN_GetPurchaseProductsUpdateResponse : AMN_Response
{
	public string UserId;
	public string Marketplace;
	public bool HasMore;
}

public class AMN_PurchaseResponse : AMN_Response
{
	public bool isSuccess;
	public string UserId;
	public string Marketplace;
	public string ReceiptId;
	public long CancelDate;
	public long PurchaseDatee;
	public string Sku;
	public string ProductType;
}

public class AmazonProductTemplate
{
	public string Sku;
	public string Price;
	public string PriceCurrencyCode;
}

public class SA_AmazonReceipt
{
	public string Sku;
	public string ProductType;
	public string ReceiptId;
	public long PurchaseDate;
	public long CancelDate;
}

public class SA_AmazonBillingManager : AMN_Singleton<SA_AmazonBillingManager>
{
	public Dictionary<string, AmazonProductTemplate> availableItems = new Dictionary<string, AmazonProductTemplate>();
	public List<string> unavailableSkus = new List<string>();
	public List<SA_AmazonReceipt> listReceipts = new List<SA_AmazonReceipt>();

	public event Action<AMN_GetUserDataResponse> OnGetUserDataReceived;
	public event Action<AMN_PurchaseResponse> OnPurchaseProductReceived;
	public event Action<AMN_GetProductDataResponse> OnGetProductDataReceived;
	public event Action<AMN_GetPurchaseProductsUpdateResponse> OnGetPurchaseProductsUpdatesReceived;

	// The store answers, but lists no products.
	public void Initialize()
	{
		OnGetProductDataReceived?.Invoke(new AMN_GetProductDataResponse { Status = "SUCCESSFUL" });
	}

	// No Amazon user is signed in here: nothing answers.
	public void GetUserData()
	{
	}

	// Nothing was ever bought, so there are no receipts.
	public void GetProductUpdates()
	{
		listReceipts = new List<SA_AmazonReceipt>();
		OnGetPurchaseProductsUpdatesReceived?.Invoke(new AMN_GetPurchaseProductsUpdateResponse { Status = "SUCCESSFUL" });
	}

	public void Purchase(string sku)
	{
		// The failed answer is raised inside the call to Purchase, before it returns, whereas the
		// Amazon store answers a purchase later, after its own purchase screen has closed.
		OnPurchaseProductReceived?.Invoke(new AMN_PurchaseResponse { isSuccess = false, Status = "FAILED", Sku = sku });
	}

	// host side: only a test calls this
	public void TestCompletePurchase(AMN_PurchaseResponse result)
	{
		result.isSuccess = true;
		OnPurchaseProductReceived?.Invoke(result);
	}
}
