using UnityEngine;
using Prime31;

public class Google_Android_IAP_Manager : MonoBehaviour
{
	public string strError;
	public static string key = "YOUR_APP_KEY";
	public IAP_Manager iapMan;

	void BillingError (string str) {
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
}
